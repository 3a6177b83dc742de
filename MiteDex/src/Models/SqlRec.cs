/*
 * A dictionary from string keys to object values under its own name, with no added members.
 */
using System.Collections.Generic;

namespace MiteDex.Models
{
    public class SqlRec : Dictionary<string, object> { }
}
