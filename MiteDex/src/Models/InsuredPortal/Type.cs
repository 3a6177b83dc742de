/*
 * Minimal model carrying only an identifier string.
 */
using System;

namespace MiteDex.Models.InsuredPortal
{
    public class Type
    {
        public string Identifier { get; set; }
    }
}
