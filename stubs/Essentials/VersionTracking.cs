// Stand-in for Xamarin.Essentials VersionTracking: reports the version of the app assembly ("MiteDex" when loaded,
// else the entry assembly).
using System;
using System.Linq;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        #region Properties
        /// <summary>
        /// The app assembly's informational version without its build suffix, else its assembly version.
        /// </summary>
        public static string CurrentVersion
        {
            get
            {
                var app = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "MiteDex") ?? Assembly.GetEntryAssembly();
                if (app == null)
                    return null;
                var info = app.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                return string.IsNullOrEmpty(info) ? app.GetName().Version?.ToString() : info.Split('+')[0];
            }
        }

        /// <summary>
        /// True once Track has run.
        /// </summary>
        public static bool IsTracked { get; private set; }
        #endregion

        #region Methods
        public static void Track() => IsTracked = true;
        #endregion
    }
}
