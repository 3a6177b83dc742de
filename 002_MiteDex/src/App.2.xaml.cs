using MiteDex.Helper;
using MiteDex.Services;
using MiteDex.Views;
using Xamarin.Forms;

namespace MiteDex
{
    public partial class App : Application
    {
        /// <summary>
        /// Set elsewhere; the startup path here never reads or writes it.
        /// </summary>
        public static bool IsUserLoggedIn { get => AppHelper.IsUserLoggedIn; set => AppHelper.IsUserLoggedIn = value; }
        /// <summary>
        /// When true, SetMainPage tracks a LoginMobile event before setting user properties.
        /// </summary>
        public static bool IsUserPropsSet { get; set; }

    }
}
