/*
 * Turns an exception into readable text: its message and stack trace, then the same for its inner
 * exception under an "Inner Exception" heading. Any failure while building the text gives an empty
 * string rather than a new exception.
 */
using System;
using System.Diagnostics;
using System.Text;
using Microsoft.AppCenter.Crashes;
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;

namespace MiteDex.Services
{
    public static class Extensions
    {
        public static string GetDescription(this Exception e)
        {
            try
            {
                var s = new StringBuilder();
                AddException(s, e);
                return s.ToString();
            }
            catch
            {
                // Formatting errors are swallowed, so describing an error can never throw in turn.
                return string.Empty;
            }
        }

        #region Completed Methods

        private static void AddException(this StringBuilder builder, Exception e)
        {
            builder.Append("Message: ").AppendLine(e.Message)
                .Append("Stack Trace: ").AppendLine(e.StackTrace);

            var inner = e.InnerException;
            if (inner == null) return;


            inner.With(innerException => AddException(builder.AppendLine("Inner Exception"), innerException));
        }

        #endregion
    }
}
