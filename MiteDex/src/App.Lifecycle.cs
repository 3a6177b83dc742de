using MiteDex.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex
{
    public partial class App
    {
        /// <summary>
        /// The lifecycle goes to AppHelper: sleep marks the app as sleeping, resume checks the
        /// session, start starts App Center.
        /// </summary>
        protected override void OnSleep()
        {
            AppHelper.Sleeping = true;
        }

        protected override void OnResume()
        {
            _appHelper.OnResume();
        }

        protected override void OnStart()
        {
            _appHelper.OnStart();
        }

    }
}
