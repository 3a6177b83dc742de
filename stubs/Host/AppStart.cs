// Stand-in for the Android host: the app's side of the start, as MainActivity does it on a phone: the app's assemblies
// for DependencyService, the device parts' hooks into the host, and `new App()`.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace MiteDex.Host
{
    internal static class AppStart
    {
        /// <summary>The app (002) and its Android part (003), whose [assembly: Dependency] classes DependencyService loads.</summary>
        internal static Assembly[] Assemblies() => new[] { typeof(MiteDex.App).Assembly, Load("MiteDexDroidHelper") };

        private static Assembly Load(string name)
        {
            try { return Assembly.Load(name); }
            catch (Exception) { return null; }
        }

        /// <summary>Hooks the device stand-ins to the host (main thread, questions to the user).</summary>
        internal static void Hook()
        {
        }

        internal static Application CreateApp() => new MiteDex.App();
    }
}
