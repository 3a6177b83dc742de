using MiteDex.Helper;
using MiteDex.Services;
using MiteDex.Views;
using Xamarin.Forms;

namespace MiteDex
{
    public partial class App : Application
    {
        /// <summary>
        /// Whether a user is signed in: AppHelper's flag, which the sign-in sets and the log-out clears.
        /// </summary>
        public static bool IsUserLoggedIn { get => AppHelper.IsUserLoggedIn; set => AppHelper.IsUserLoggedIn = value; }
        /// <summary>
        /// Nothing in the app reads or sets it.
        /// </summary>
        public static bool IsUserPropsSet { get; set; }

    }
}
