/*
 * A named string-to-object dictionary; the Dict-constrained CallService overload requires it.
 */
using System.Collections.Generic;

namespace MiteDex.Helper
{
    public class Dict : Dictionary<string, object>
    {
    }
}
