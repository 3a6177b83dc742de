/*
 * Drives the login page, with two paths into one login routine. REGULAR_LOGIN copies the typed
 * email and password into private fields. BIOMETRIC_LOGIN asks the biometrics service to
 * authenticate on the main thread and hands it GetUserDetails, which reads saved credentials from
 * SecureStorage into the same fields. Both paths end in LoginUser on a background thread.
 * LoginUser signs in, loads policies and then a policy, and switches the app's main page.
 * ChangeMainPage then saves the email when Remember Me is on, stores the credentials for later
 * biometric logins, and counts the login.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Models;
using static Xamarin.Forms.TextAlignment;
using MiteDex.Interfaces.External;
using MiteDex.Views;
using MiteDex.Views.MenuPages;
using MiteDex.Services;
using MiteDex.Interfaces.Internal;
using MiteDex.Models.InsuredPortal;
using static MiteDex.Helper.MarkupExtensions.AppValues;

namespace MiteDex.ViewModels.Initial
{
    public class LoginVM : UserCredVM
    {
        #region Logs

        private static readonly ILog _Log = LoggerService.GetLog(nameof(LoginVM));

        #endregion

        #region Private Fields

        /// <summary>
        /// Credentials for the current attempt, filled by either login path and read by LoginUser
        /// and StoreUserDetails.
        /// </summary>
        private string _emailAddress;
        private string _password;
        /// <summary>
        /// The action string of the last attempt, used only in the success log line.
        /// </summary>
        private string loginType;

        #endregion

        #region Public Fields

        /// <summary>
        /// Use to set the visibility of FaceID/ FingerPrint icon
        /// </summary>
        public bool BiometricsVisibility
        {
            // The setter ignores its value and only raises a change notification, so bindings
            // re-read the EnableBiometrics preference.
            get => Preferences.Get(UserPreferences.EnableBiometrics.ToString(), false);
            set => Notify();
        }

        public AuthenticationTypes CurrentBiometricsType
        {
            // The type worked out by GetAuthenticationType is what Get receives as its default.
            get => Get(GetAuthenticationType());
            set => Set(value);
        }

        /// <summary>
        /// Use to attach an email to the login method
        /// </summary>
        public override string EmailAddress
        {
            // A remembered address in Preferences serves as the default, so it shows up prefilled.
            get => Get<string>(Preferences.Get(UserPreferences.EmailAddress.ToString(), string.Empty));
            set
            {
                // Editing the email clears Remember Me, so a changed address is never left saved
                // under the old one. The stored email goes first, so turning Remember Me off keeps
                // the address being typed.
                if (Set(value))
                {
                    Preferences.Set(UserPreferences.EmailAddress.ToString(), string.Empty);
                    RememberMe = false;
                    Notify(nameof(EnableSubmitButton));
                }
            }
        }

        /// <summary>
        /// Use to automatically attach the email to login method on subsequent logins
        /// </summary>
        public bool RememberMe
        {
            // Kept only in Preferences, with no backing field, so the choice survives restarts.
            get => Preferences.Get(UserPreferences.RememberMe.ToString(), false);
            set
            {
                Preferences.Set(UserPreferences.RememberMe.ToString(), value);

                // Setting EmailAddress here re-enters this setter with false, because the email
                // setter sets RememberMe to false. That setter has already emptied the stored
                // email, so the nested call skips this block and the recursion stops.
                if (!value)
                    if (!string.IsNullOrEmpty(Preferences.Get(UserPreferences.EmailAddress.ToString(), string.Empty)))
                    {
                        EmailAddress = string.Empty;
                        Preferences.Set(UserPreferences.EmailAddress.ToString(), string.Empty);
                    }

                Notify();
            }
        }

        /// <summary>
        /// List of forgot user type to display on the picker
        /// </summary>
        public List<string> PickerItemsSource { get; set; } = new List<string>();

        #endregion

        #region Constructor

        public LoginVM()
        {
            // Lets the submit button reflect a prefilled remembered email as soon as the page
            // binds.
            Notify(nameof(EnableSubmitButton));
        }

        #endregion

        #region Life Cycle

        #endregion

        #region Event Triggers

        /// <summary>
        /// A Picker gets focus. Any other object throws.
        /// </summary>
        public override void GenericAction(object obj)
        {
            switch (obj)
            {
                case Picker picker:
                    picker.Focus();
                    return;
            }

            throw new NotImplementedException($"Please implement case {obj} for action '{nameof(GenericAction)}'.");
        }

        /// <summary>
        /// Gets user credentials from the secure storage
        /// </summary>
        public async Task GetUserDetails()
        {
            try
            {
                // The keys "ptoken" and "utoken" must match those written by StoreUserDetails. If
                // either value is missing or empty, the user is alerted and no login is tried.
                _password = await SecureStorage.GetAsync("ptoken").ConfigureAwait(false);
                _emailAddress = await SecureStorage.GetAsync("utoken").ConfigureAwait(false);
                if (string.IsNullOrEmpty(_emailAddress) || string.IsNullOrEmpty(_password))
                {
                    _Log.Warn("Secure Storage returned null values.", msg: $"Something went wrong while logging in with biometrics. Please try to log in manually.");
                    Tools.DisplayAlert(Tools.Translate("L_Error_Biometrics_login", "biometrics"), "L_Attention");
                    return;
                }
            }
            catch (Exception err)
            {
                Tools.DisplayAlertError(Tools.Translate("L_Error_SecureStorage", "Secure Storage"), ex: err, log: _Log, logMsg: "Unable to access Secure Storage.");
                return;
            }

            // LoginUser calls the service synchronously, so it runs on the thread pool.
            await Task.Run(LoginUser);
        }

        /// <summary>
        /// Calls <see cref="BaseViewModel.Clear"/> and <see cref="Notify(string[])"/> before navigating to another page
        /// </summary>
        /// <param name="navPage">
        /// The page to navigate to.
        /// </param>
        public override void NavigateAction(NavPages navPage)
        {
            try
            {
                // A failure while clearing is only logged, so navigation still goes ahead.
                Clear();
            }
            catch (Exception err)
            {
                _Log.Warn($"While clearing login page. Nav: {navPage}", ex: err);
            }

            Notify(nameof(EnableSubmitButton));
            base.NavigateAction(navPage);
        }

        /// <summary>
        /// Save user credentials in the secure storage
        /// </summary>
        public async Task StoreUserDetails()
        {
            try
            {
                // Saves whatever the last attempt used. Errors are logged and rethrown to the
                // caller.
                await SecureStorage.SetAsync("ptoken", _password).ConfigureAwait(false);
                await SecureStorage.SetAsync("utoken", _emailAddress).ConfigureAwait(false);
            }
            catch (Exception err)
            {
                _Log.Error($"Secure Storage saving values failed. EmailAddress: {_emailAddress}", ex: err);
                throw;
            }
        }
        public override async Task StringActionAsync(string str)
        {
            // Cookies are cleared before every attempt, whichever path it takes.
            DependencyService.Get<ICommon>().ClearCookies();
            loginType = str;
            switch (str)
            {
                case "REGULAR_LOGIN":
                    _emailAddress = EmailAddress;
                    _password = Password;
                    await Task.Run(LoginUser).ConfigureAwait(false);
                    return;

                case "BIOMETRIC_LOGIN":
                    // Not awaited: the method returns straight away, and GetUserDetails is handed
                    // to the biometrics service.
                    Tools.TryInvokeOnMainThreadAsync(()
                        => DependencyService.Get<IBiometrics>().Authenticate(GetUserDetails));
                    return;

                default:
                    throw new NotImplementedException($"Please implement case '{str}' for action '{nameof(StringActionAsync)}'.");
            }
        }

        #endregion

        #region Completed Methods

        private void ChangeMainPage()
        {
            try
            {
                // The master page is set before the logged-in flag and before the form is cleared.
                // A failure anywhere in this block is reported as a page load error.
                Application.Current.MainPage = Tools.PageFactory.GetPage(NavPages.MasterPage);
                AppHelper.IsUserLoggedIn = true;
                Clear();
                // Session tracking, saving the email and storing the credentials run in the
                // background. Their errors are only logged and do not undo the login.
                Task.Run(() =>
                {
                    try
                    {
                        SessionManager.Instance.StartTrackSessionAsync();
                        if (RememberMe)
                            Preferences.Set(UserPreferences.EmailAddress.ToString(), UserEmail);

                        Tools.NonAsync(StoreUserDetails());
                    }
                    catch (Exception err)
                    {
                        _Log.Error(ex: err);
                    }
                });

                // Increments the stored count, for example from 0 to 1 on the first login.
                Preferences.Set(UserPreferences.LoginCount.ToString(), Preferences.Get(UserPreferences.LoginCount.ToString(), 0) + 1);
                _Log.Info($"User Logged in with {loginType}");
            }
            catch (Exception err)
            {
                _Log.Warn("PageLoadError", ex: err);
                Tools.PageLoadError(_Log, err);
            }
        }

        private AuthenticationTypes GetAuthenticationType()
        {
            var type = DependencyService.Get<IBiometrics>().GetAuthenticationType();
            // If the device reports None, the BiometricType preference string is parsed instead,
            // with "None" as its default.
            return type == AuthenticationTypes.None ? Preferences.Get(UserPreferences.BiometricType.ToString(), AuthenticationTypes.None.ToString()).ToEnumAuthenticationType()
                : type;
        }
        private void LoginUser()
        {
            UserEmail = _emailAddress;
            // UserEmail is set before the call, so ChangeMainPage can later save it for Remember
            // Me. A null result or no policies stops here, with no page change.
            var lookupPolicies = this.CallService(() => InsuredPortalService.LoginUser(_emailAddress, _password))?.LookupPolicies;
            if (lookupPolicies?.Count > 0)
            {
                Instance.Update(lookupPolicies);

                var policyResult = this.CallService(() => InsuredPortalService.GetPolicy(null),
                                                    "L_Loading_policy",
                                                    null,
                                                    "L_Error_Load_policy",
                                                    () => _Log.Info(msg: "GetPolicy was successful."),
                                                    nameof(LoginUser),
                                                    "Unable to load policy.");
                if (policyResult != null)
                {
                    Instance.Update(policyResult);
                    // LoginUser runs off the UI thread, so the page switch is sent to the main
                    // thread.
                    Tools.TryInvokeOnMainThreadAsync(ChangeMainPage);
                }

                Notify(nameof(EnableSubmitButton));
            }
        }
        #endregion
    }
}
