using MiteDex.Helper;
using MiteDex.Services;
using MiteDex.Services.AppCenter;
using MiteDex.Views;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace MiteDex
{
    public partial class App : Application
    {
        /// <summary>
        /// Set elsewhere; the startup path here never reads or writes it.
        /// </summary>
        public static bool IsUserLoggedIn { get; set; }
        /// <summary>
        /// When true, SetMainPage tracks a LoginMobile event before setting user properties.
        /// </summary>
        public static bool IsUserPropsSet { get; set; }

        public App()
        {
            InitializeComponent();

            // A stored login skips the login page, but SetMainPage still falls back to it when no
            // access token is saved.
            if (Helpers.Settings.IsUserLogged)
            {
                SetMainPage();
                // Runs only for a remembered login, after the main page is set.
                new FaceIdService().CheckIsFaceIdEnabled();
            }
            else
            {
                MainPage = new LoginPage();
                // Registered here because SetMainPage, which otherwise registers it, is not called
                // on this path.
                IoCContainer.Register<AppNavigation>();
            }
        }


        public static void SetMainPage()
        {


            // A missing token is treated as logged out: the menu is built in login mode, then the
            // login page replaces it as the main page.
            if (Helpers.Settings.AccessToken == null)
            {
                SetMasterPage(false);
                Current.MainPage = new LoginPage();
                Logger.TrackEvent(Events.LogoutMobile.ToString(),
                                 null);
            }
            else
            {
                if (IsUserPropsSet)
                {
                    Logger.TrackEvent(Events.LoginMobile.ToString(),
                                      null);
                }


                // Role list and JWT helper must be ready before SetMasterPage, which builds the
                // menu from GlobalSetting.Instance.RoleList.
                PropertyHelpers.SetPropValue();
                GlobalSetting.Instance.RoleList = new System.Collections.Generic.List<string>(
                                        AuthService.Instance.RedefineUserRole());

                IoCContainer.Register<JWTHelper>().Initialize(Helpers.Settings.AccessToken);
                // Decodes only the payload part of the token registered just above.
                IoCContainer.Resolve<JWTHelper>().DecodeJwt(JWTHelper.DecodedParts.Payload);
                IoCContainer.Register<AppNavigation>();

                SetMasterPage(true);

            }
        }

        /// <summary>
        /// True builds the role-based menu over the dashboard; false builds the login menu but does
        /// not assign it as MainPage.
        /// </summary>
        public static void SetMasterPage(bool IsLoggedIn)
        {

            if (IsLoggedIn)
            {
                IoCContainer.Register<MasterDetailViewModel>().InitializeView(GlobalSetting.Instance.RoleList);

                MasterDetailPage Master = new MasterDetailPage
                {
                    Master = new MasterPageView
                    {
                        DataContext = IoCContainer.Resolve<MasterDetailViewModel>()
                    },
                    Detail = new NavigationPage(new DashboardRootPage
                    {
                        DataContext = new DashboardViewModel()
                    }),
                    MasterBehavior = MasterBehavior.Popover,
                    IsPresented = false
                };
                Current.MainPage = Master;

                // With no item template on the menu list, the page binds to the menu view model
                // directly.
                if (((MasterPageView)Master.Master).listView.ItemTemplate == null)
                {

                    Master.BindingContext = ((MasterDetailViewModel)((MasterPageView)Master.Master).DataContext);

                }
            }
            else
            {
                IoCContainer.Register<MasterDetailViewModel>().InitializeLogin();
                MasterDetailPage Master = new MasterDetailPage
                {
                    Master = new MasterPageView
                    {
                        DataContext = IoCContainer.Resolve<MasterDetailViewModel>()
                    },
                    Detail = new NavigationPage(new LoginPage
                    {
                        DataContext = new LoginViewModel()
                    }),
                    MasterBehavior = MasterBehavior.Popover,
                    IsPresented = false
                };

                if (((MasterPageView)Master.Master).listView.ItemTemplate == null)
                {

                    Master.BindingContext = ((MasterDetailViewModel)((MasterPageView)Master.Master).DataContext);

                }

            }
        }

    }
}
