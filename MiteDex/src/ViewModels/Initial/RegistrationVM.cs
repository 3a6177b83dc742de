/*
 * Backs the registration form, which adds a confirmation email, policy number and ZIP code to the
 * shared credential fields. Any edit re-evaluates EnableSubmitButton. REGISTER runs
 * ConfirmDetails, which shows its own alert when something is wrong. If the details pass, it calls
 * the registration service on a background thread, and on success it alerts and pops back to the
 * login page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Interfaces.External;
using MiteDex.Models;

namespace MiteDex.ViewModels.Initial
{
    public class RegistrationVM : UserCredVM
    {
        #region Private Methods

        #endregion


        #region Public Methods

        public string ConfirmEmailAddress
        {
            get => Get(string.Empty);
            set
            {
                if (Set(value))
                {
                    Notify(nameof(EnableSubmitButton));
                }
            }
        }

        /// <summary>
        /// Use to attach an email to the login method
        /// </summary>
        public override string EmailAddress
        {
            get => base.EmailAddress;
            set
            {
                // The confirmation is cleared on every set, even when the value is unchanged, so
                // the user must retype it after editing the email.
                ConfirmEmailAddress = string.Empty;
                if (Set(value))
                {
                    Notify(nameof(EnableSubmitButton));
                }
            }
        }

        /// <summary>
        /// Every field is compared after trimming, so whitespace-only input keeps the button
        /// disabled. The base rule adds email and password, and EmptyPasswords adds the confirm
        /// password.
        /// </summary>
        public override bool EnableSubmitButton
            => !string.IsNullOrEmpty(PolicyNumber.Trim()) &&
                     !string.IsNullOrEmpty(ZipCode.Trim()) &&
                     base.EnableSubmitButton &&
                     !string.IsNullOrEmpty(ConfirmEmailAddress.Trim()) &&
                     !EmptyPasswords;

        public string PolicyNumber
        {
            get => Get(string.Empty);
            set
            {
                if (Set(value))
                {
                    Notify(nameof(EnableSubmitButton));
                }
            }
        }

        public string ZipCode
        {
            get => Get(string.Empty);
            set
            {
                if (Set(value))
                {
                    Notify(nameof(EnableSubmitButton));
                }
            }
        }

        #endregion

        #region Constructor

       #endregion

        #region Life Cycle

        #endregion



        #region Event Triggers

        public override void StringAction(string str)
        {
            switch (str)
            {
                case "BACK_TO_LOGIN":
                    Tools.TryPopPage(CurrentPage.Navigation);
                    return;

                default:
                    throw new NotImplementedException($"Please implement case '{str}' for action '{nameof(StringAction)}'.");
            }
        }

        public override async Task StringActionAsync(string str)
        {
            switch (str)
            {
                case "REGISTER":
                    if (ConfirmDetails())
                        await Task.Run(RegisterUserAction).ConfigureAwait(false);
                    break;

                default:
                    throw new NotImplementedException($"Please implement case '{str}' for action '{nameof(StringActionAsync)}'.");
            }
        }

        #endregion

        #region Completed Methods

        private bool ConfirmDetails()
        {
            // An ordinary string comparison, so a difference in letter case alone counts as a
            // mismatch.
            var mismatchedEmail = EmailAddress != ConfirmEmailAddress;
            // When both the email and the password mismatch, one combined alert replaces the two
            // separate ones.
            if (mismatchedEmail && PasswordMismatch)
            {
                Tools.DisplayAlert(Tools.Translate("L_Error_EmailPasswords"), "L_Attention");
                return false;
            }

            if (mismatchedEmail)
            {
                Tools.DisplayAlert(Tools.Translate("L_Error_Emails_mismatch"), "L_Attention");
                return false;
            }

            if (!Tools.IsValidEmail(EmailAddress, true))
                return false;

            // Covers the password mismatch and minimum length, each of which shows its own alert.
            return !HasPasswordError();
        }
        private void RegisterUserAction()
        {
            // Success pops back to the page that pushed this one. On failure the service call uses
            // the "L_Invalid_details" message key.
            if (this.CallService(() => InsuredPortalService.RegisterUser(EmailAddress, Password, PolicyNumber, ZipCode), null, null, "L_Invalid_details", null, nameof(RegisterUserAction), "Invalid details."))
            {
                Tools.DisplayAlert(Tools.Translate("L_Registration_successful"), "L_Attention");
                Tools.TryPopPage(CurrentPage.Navigation);
            }
        }

        #endregion
    }
}
