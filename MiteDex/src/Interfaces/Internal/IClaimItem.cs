/*
 * Gives a claim item its own Guid Id and a Guid ParentId linking it to another item.
 */
using System;

namespace MiteDex.Interfaces.Internal
{
    public interface IClaimItem
    {
        Guid Id { get; set; }
        Guid ParentId { get; set; }
    }
}
