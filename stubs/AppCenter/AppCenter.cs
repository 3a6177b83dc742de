// Stand-in for Microsoft.AppCenter (AppCenter, LogLevel): records each start and its services in the crash log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        #region Properties
        public static LogLevel LogLevel { get; set; } = LogLevel.Warn;

        /// <summary>
        /// How many times Start was called.
        /// </summary>
        public static int StartCount { get; private set; }

        /// <summary>
        /// The services named by the last Start.
        /// </summary>
        public static IReadOnlyList<Type> Services { get; private set; } = new Type[0];
        #endregion

        #region Methods
        public static void Start(string appSecret, params Type[] services)
        {
            StartCount++;
            Services = services ?? new Type[0];
            ReportLog.Write($"[start #{StartCount}] log level {LogLevel}; services: {string.Join(", ", Services.Select(s => s.Name))}");
            if (Services.Contains(typeof(Crashes.Crashes)))
                Crashes.Crashes.Enable();
        }
        #endregion
    }

    public enum LogLevel
    {
        Verbose,
        Info,
        Warn,
        Error
    }
}
