/*
 * Bootstraps the app's shared state. The constructor wires theme-change handling, version
 * tracking, crash-report attachments, language and theme resources, platform resource tweaks and
 * service registration, then shows the login page when no user is logged in. OnStart and OnResume
 * are lifecycle hooks that set static flags: OnStart starts App Center analytics and crash
 * reporting, and OnResume signs the user out when the session has expired. Static properties such
 * as IsUserLoggedIn, Sleeping and Started are app-wide state that other code reads and writes.
 */
using System;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms;
using MiteDex.Enums;
using MiteDex.Interfaces.External;
using MiteDex.Resources.ResourceDictionaries.Themes;
using I = MiteDex.Interfaces.Internal;
using L = MiteDex.Services.LoggerService;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.IO;
using MiteDex.Helper.MarkupExtensions;
using System.Globalization;

namespace MiteDex.Helper
{
    public class AppHelper
    {
        private static readonly Assembly AppAssembly = typeof(AppHelper).GetTypeInfo().Assembly;
        public static readonly string LangURI = "Resources/ResourceDictionaries/Languages/";
        public static readonly string Version = VersionTracking.CurrentVersion;
        /// <summary>
        /// Static and false by default, so the constructor routes to the login page unless this was
        /// set to true before construction; OnResume also reads it when deciding on a timeout
        /// sign-out.
        /// </summary>
        public static bool IsUserLoggedIn { get; set; } = false;
        public static Page MainPage => Application.Current.MainPage;
        private static readonly I.ILog _Log = L.GetLog(nameof(AppHelper));
        public static bool Sleeping { get; set; } = false;
        public static bool Started { get; set; } = false;
        public static int StatusBarHeight { get; set; }
        private static readonly string DarkURI = "Resources/ResourceDictionaries/prodTheme/Dark.xaml";
        private static readonly string LightURI = "Resources/ResourceDictionaries/prodTheme/Light.xaml";

        /// <summary>
        /// Construction runs the whole startup sequence. Application.Current must already exist,
        /// because InitializeComponent subscribes to it and may replace its MainPage.
        /// </summary>
        public AppHelper()
        {
            InitializeComponent();
        }

        internal void OnResume()
        {
            Sleeping = false;
            // All three conditions must hold: an inactive session for a logged-in user is signed
            // out, but not while biometrics is active.
            if (!SessionManager.Instance.IsSessionActive
                && IsUserLoggedIn
                && !DependencyService.Get<IBiometrics>().OnBiometrics)
            {
                Tools.DoLogout("L_Securely_signed_out", "L_Session_Timeout");
            }
        }

        internal void OnStart()
        {
            Started = true;
            // Verbose logging is set before Start so that App Center's own startup is logged as
            // well.
            AppCenter.LogLevel = LogLevel.Verbose;
            // Starts App Center with the Analytics and Crashes modules, using the per-platform
            // configuration string.
            AppCenter.Start("android={Your Android App secret};ios={Your iOS App secret};", typeof(Analytics), typeof(Crashes));
        }

        /// <summary>
        /// A stored preference always wins. Without one, the device culture decides and the choice
        /// is saved, so later launches skip detection. For example, a device culture of fr-FR gives
        /// "fr", which falls to "en".
        /// </summary>
        protected void ApplyLanguage()
        {
            var lang = Preferences.Get(UserPreferences.Language.ToString(), null);
            if (lang is null)
            {
                if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "es")
                {
                    lang = "es";
                    Preferences.Set(UserPreferences.Language.ToString(), lang);
                }
                else
                {
                    lang = "en";
                    Preferences.Set(UserPreferences.Language.ToString(), lang);
                }
            }
            Translator.Instance.Update(lang);
        }

        protected void ApplyMode()
        {
            // Stores the OS-reported theme before merging resources. Any theme other than Dark,
            // including Unspecified, loads the Light dictionary.
            UserAppPreference.Theme = AppInfo.RequestedTheme;
            Tools.AddAsMergedDictionary(UserAppPreference.Theme == AppTheme.Dark ? Dark.Resource : Light.Resource, 4);
        }

        /// <summary>
        /// Installs a callback that App Center runs when it builds a crash report. The callback
        /// sends the saved error file as a text attachment and logs the saved events.
        /// </summary>
        protected void CreateCrashAttachments()
        {
            try
            {
                string errorFilePath = Path.Combine(PlatformTools.libraryPath, AppConstant.ERROR_FILE_NAME);
                string eventsFilePath = Path.Combine(PlatformTools.libraryPath, AppConstant.USER);
                Crashes.GetErrorAttachments = (report) =>
                {
                    string customProps = "";
                    string events = "";
                    if (File.Exists(errorFilePath))
                    {
                        customProps = File.ReadAllText(errorFilePath);
                        // Each file is deleted after it is read, so its contents go with only one
                        // crash report.
                        File.Delete(errorFilePath);
                    }
                    if (File.Exists(eventsFilePath))
                    {
                        events = File.ReadAllText(eventsFilePath);
                        File.Delete(eventsFilePath);
                    }
                    // The crash is also written to the app log, with the events text deserialised
                    // into a SqlRec and the report's stack trace wrapped in an Exception.
                    _Log.Error("Crash Report", Tools.JsonToObj<Models.SqlRec>(events), null, new Exception(report.StackTrace));
                    // customProps stays empty when the error file is missing, so exactly one text
                    // attachment is returned either way.
                    return new[] { ErrorAttachmentLog.AttachmentWithText(customProps, AppConstant.ERROR_FILE_NAME) };
                };
            }
            catch (Exception e)
            {
                // Only failures while building the paths or assigning the callback are caught
                // here. Exceptions inside the callback happen later, when a report is processed.
                _Log.Error("Creating crash report failed.", null, null, e);
            }
        }

        /// <summary>
        /// Order matters: the theme handler is subscribed first, version tracking starts, and crash
        /// hooks are set before resources and services are loaded. Every crash report is then
        /// accepted for processing. Only when no user is logged in is the main page replaced with
        /// the login page and the session length set to ten minutes.
        /// </summary>
        protected void InitializeComponent()
        {
            Application.Current.RequestedThemeChanged += (s, a) => ApplyMode();
            VersionTracking.Track();
            CreateCrashAttachments();
            ModifyResources();
            Crashes.ShouldProcessErrorReport = report => true;
            RegisterDependencyServices();
            if (!IsUserLoggedIn)
            {
                Application.Current.MainPage = Tools.PageFactory.GetPage(NavPages.LoginPage);
                SessionManager.Instance.SessionDuration = TimeSpan.FromMinutes(10);
            }
        }

        /// <summary>
        /// Language and theme are applied on the calling thread; only the platform and idiom tweaks
        /// are marshalled to the main thread.
        /// </summary>
        protected void ModifyResources()
        {
            ApplyLanguage();

            ApplyMode();
            // Do not modify UI things on background thread.
            Tools.TryInvokeOnMainThreadAsync(() =>
            {
                try
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        Tools.AppResource.ModifyResources(1);
                    }
                    // This check is independent of the Android check, so an Android tablet gets
                    // both ModifyResources(1) and ModifyResources(6).
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        Tools.AppResource.ModifyResources(6);
                    }
                }
                catch (Exception e)
                {
                    _Log.Error("App startup failed.", null, null, e);
                    // Rethrown after logging, so the failure still propagates out of the
                    // main-thread delegate.
                    throw;
                }
            });
        }

        /// <summary>
        /// Resolution must follow registration. The resolved instances are kept in static
        /// properties, so all FormVM and PaymentVM code reads the same service references.
        /// </summary>
        protected void RegisterDependencyServices()
        {
            DependencyService.Register<Services.InsuredPortalService>();
            DependencyService.Register<Services.OneIncService>();
            FormVM.InsuredPortalService = DependencyService.Get<I.IInsuredServices>();
            ViewModels.TabBilling.PaymentVM.OneIncService = DependencyService.Get<I.IOneIncServices>();
        }
    }
}
