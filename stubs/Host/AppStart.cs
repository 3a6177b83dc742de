// Stand-in for the Android host: the app's side of the start, as MainActivity does it on a phone: the app's assemblies
// for DependencyService, the device stand-ins' hooks into the host (main thread, camera, biometric sensor, review
// card), the app's crash handlers, and `new App()` with the app's language put on the Android context.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace MiteDex.Host
{
    internal static class AppStart
    {
        /// <summary>The app (MiteDex) and its Android part (MiteDexDroidHelper), whose [assembly: Dependency] classes DependencyService loads.</summary>
        internal static Assembly[] Assemblies() => new[] { typeof(MiteDex.App).Assembly, Load("MiteDexDroidHelper") };

        private static Assembly Load(string name)
        {
            try { return Assembly.Load(name); }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Hooks the device stand-ins to the host: their questions go to the user as dialogs; and, as MainActivity
        /// does, the app's crash handlers to the runtime.
        /// </summary>
        internal static void Hook()
        {
            Xamarin.Essentials.MainThread.IsMainThreadHook = () => HostPlatform.Ui.IsCurrent;
            Xamarin.Essentials.MainThread.BeginInvokeHook = HostPlatform.Ui.Enqueue;
            Plugin.Media.CrossMedia.AskForFile = question => HostPlatform.AskAsync("Photo", question + " (empty: cancel)");
            AndroidX.Biometric.BiometricPrompt.AskUser = title => HostPlatform.Ask("Fingerprint", title, "succeed", "fail", "cancel");
            Com.Google.Android.Play.Core.Review.ReviewManagerFactory.AskUser = title => HostPlatform.Ask("Review", title, "rate", "later");
            AppDomain.CurrentDomain.UnhandledException += MiteDex.Helper.PlatformTools.CurrentDomainOnUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += MiteDex.Helper.PlatformTools.TaskSchedulerOnUnobservedTaskException;
        }

        /// <summary>`new App()`, then, as the activity does, the app's language put on the Android context.</summary>
        internal static Application CreateApp()
        {
            var app = new MiteDex.App();
            MiteDex.Droid.Helper.StaticTools.SetLocale(Android.App.Application.Context, new Java.Util.Locale(MiteDex.Helper.UserAppPreference.Language));
            return app;
        }

        /// <summary>The app's UI-test back door, as the platform exposes it to a test runner.</summary>
        internal static string BackDoor(string method, string arg) => MiteDex.Helper.Tools.BackDoor.PerformBackDoorAction(method, arg);
    }
}
