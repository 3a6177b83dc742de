/*
 * Pairs one vehicle with a map from integer keys to form id strings; FormIds starts empty rather
 * than null.
 */
using System.Collections.Generic;

namespace MiteDex.Models
{
    public class IdCard
    {
        public Dictionary<int, string> FormIds { get; set; } = new Dictionary<int, string>();
        public InsuredPortal.Vehicle Vehicle { get; set; }
    }
}
