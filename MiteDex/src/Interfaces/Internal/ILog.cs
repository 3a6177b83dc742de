/*
 * Declares error, info and warning logging where every argument is optional. CallerMemberName
 * fills in the calling method's name, and Info is the only one without an exception parameter.
 */
using System;
using System.Runtime.CompilerServices;

namespace MiteDex.Interfaces.Internal
{
    public interface ILog
    {
        void Error(string note = null, object obj = null, string msg = null, Exception ex = null, [CallerMemberName] string methodName = null);
        void Info(string note = null, object obj = null, string msg = null, [CallerMemberName] string methodName = null);
        void Warn(string note = null, object obj = null, string msg = null, Exception ex = null, [CallerMemberName] string methodName = null);
    }
}
