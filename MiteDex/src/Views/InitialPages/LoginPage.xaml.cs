/*
 * Login page code-behind that takes its view model from the binding context and keeps the hardware
 * back button from closing the page. On an appearance while the start flag is set, it clears the
 * flag, then runs two one-off prompts: an in-app review request, gated by a stored login counter
 * and a once-per-calendar-month check, and an automatic biometric login when the view model shows
 * biometrics.
 */
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Interfaces.External;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static MiteDex.Interfaces.Internal.ILog;

namespace MiteDex.Views.InitialPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        #region  PROPERTIES

        public ViewModels.Initial.LoginVM VM { get; }

        private static readonly ILog _Log = LoggerService.GetLog(nameof(LoginPage));
        #endregion

        #region  CONSTRUCTORS

        public LoginPage()
        {
            InitializeComponent();
            // The cast reads the binding context after InitializeComponent has run; a context of
            // any other type makes it throw.
            VM = (ViewModels.Initial.LoginVM)BindingContext;  
         
        }
        #endregion

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (AppHelper.Started)
            {
                //If app is started/refreshed again, then don't ask biometrics and Inapp Review
                AppHelper.Started = false;
                // Not awaited, so the biometric prompt starts without waiting for the rating
                // request.
                RunInAppRating();
                await RunBiometrics();
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page stays put.
            return true;
        }

        #region  PLATFORM / REUSEABLES /AUTHORIZATION METHODS

        private bool IsValidFrequency() // for Inapp review, frequency set to valid once per calendar month
        {
            try
            {
                DateTime currentTime = DateTime.Now;
                // The stored date is also copied into the shared rating preference.
                var lastPopUpDate = UserAppPreference.RateApp.DateTime = Preferences.Get(UserPreferences.Date.ToString(), default(DateTime));
                // Months are counted by calendar, not elapsed days: last shown Jan 31 and now Feb
                // 1 gives (0)*12 + 2 - 1 = 1, so a prompt is allowed. Any date in the same month
                // gives 0 and blocks it; the default date means never shown.
                if (lastPopUpDate != default(DateTime) && (currentTime.Year  - lastPopUpDate.Year) * 12  + currentTime.Month  - lastPopUpDate.Month < 1)
                    return false;
                // Saved before the review request runs, so a failed request still uses up this
                // month.
                Preferences.Set(UserPreferences.Date.ToString(), currentTime);
                UserAppPreference.RateApp = new RatePreference
                {
                    DateTime = currentTime
                };
                return true;
            }
            catch(Exception ex)
            {
                _Log.Error(ex: ex);
                // Any error counts as not eligible.
                return false;
            }
        }

        private async Task RunBiometrics()
        {
            if (VM.BiometricsVisibility)
            {
                // ConfigureAwait(true) resumes on the captured context before the action is
                // raised.
                await Task.Delay(500).ConfigureAwait(true);
                // Automatically prompt fingerprint on 1st load only
                await VM.StringActionAsync("BIOMETRIC_LOGIN").ConfigureAwait(true);                        

            }
        }

        private void RunInAppRating()
        {
            // will prompt inapp rating after more than 2 logins
            try
            {
                IAppRating appRating = DependencyService.Get<IAppRating>();
                var sucessfulLoginCount = Preferences.Get(UserPreferences.LoginCount.ToString(), 0);
                // Three or more logins are needed.
                if (sucessfulLoginCount > 2)
                {
                    // Reset even when the monthly check then fails, so counting starts over.
                    Preferences.Set(UserPreferences.LoginCount.ToString(), 0);//Reset to zero
                    if (IsValidFrequency())
                        Tools.TryInvokeOnMainThreadAsync(async () => {
                            // Exceptions from the dispatched request would not reach the outer
                            // catch, so they are logged here.
                            try
                            {
                                await appRating.RequestReviewTask().ConfigureAwait(false);
                            }
                            catch (Exception ex)
                            {
                                _Log.Error("In-App Rating failed.", ex: ex);
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                _Log.Error("App Rating request failed.", ex: ex);
            }

        }

        #endregion


    }
}
