using MiteDex.Helper.MarkupExtensions;
using MiteDex.Services.API;
using MiteDex.Services.Navigation;
using MiteDex.Tools;
using MiteDex.Views.UserControls.Asset.Banner;
using MiteDex.Views.UserControls.ContentViews.Misc.ListViewTemplates.Billing;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex
{
    public partial class App
    {
        public App()
        {
            InitializeComponent();

            SetupMainNavigationPage();
        }

        public static async void SetupMainNavigationPage()
        {
            StartConnection();
        }

        /// <summary>
        /// Chooses the main page by connectivity at the moment of the call; a connection that drops
        /// or returns later only takes effect on the next lifecycle call.
        /// </summary>
        public static async void StartConnection()
        {
            if (ConnectivityCheck.IsConnected())
            {
                var navPage = new ConfigurablePage();
                Current.MainPage = NavigationTools.PageNavForModalNav<MainMenu_HandleNavigation>(
                    navPage, new DataTransferObject(navPage));

                // App Center starts only on the online branch, so a session that begins offline
                // sends no crash or usage reports until a later online call.
                Microsoft.AppCenter.AppCenter.Start(
                    "android=<android-app-secret>;" +
                    "ios=<ios-app-secret>;" +
                    "uwp=<uwp-app-secret>;",
                    typeof(Analytics),
                    typeof(Crashes));
            }
            else
            {
                // Two separate pages are created here.
                Current.MainPage = NavigationTools.PageNavForModalNav<MainMenu_NoClientActivity>(
                new ConfigurablePage(), new DataTransferObject(new ConfigurablePage()));
            }
        }


        /// <summary>
        /// Sleep, resume and start each rebuild the main page, so navigation state is discarded on
        /// every lifecycle change.
        /// </summary>
        protected override void OnSleep()
        {
            SetupMainNavigationPage();
        }

        protected override void OnResume()
        {
            SetupMainNavigationPage();
        }

        protected override void OnStart()
        {
            SetupMainNavigationPage();
        }

    }
}
