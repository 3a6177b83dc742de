/*
 * Shared base for the login, registration and reset forms. It holds email, password and confirm
 * password, and each change raises a notification for EnableSubmitButton. It supplies the blank
 * checks and HasPasswordError, which subclasses combine into their own submit rules and
 * validation.
 */
using System;
using MiteDex.Helper;
using Xamarin.Forms;
using MiteDex.Models;


namespace MiteDex.ViewModels.Initial
{
    public class UserCredVM : FormVM
    {
        #region Private Methods

        #endregion

        #region Public Methods

        public string ConfirmPassword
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
        /// The email address submitted to the login method
        /// </summary>
        public virtual string EmailAddress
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

        public bool EmptyEmail => string.IsNullOrEmpty(EmailAddress.Trim());

        public bool EmptyPassword => string.IsNullOrEmpty(Password.Trim());

        /// <summary>
        /// Whitespace-only input counts as empty.
        /// </summary>
        public bool EmptyPasswords => string.IsNullOrEmpty(Password.Trim()) || string.IsNullOrEmpty(ConfirmPassword.Trim());

        public override bool EnableSubmitButton => !EmptyEmail && !EmptyPassword;

        /// <summary>
        /// The password submitted to the login method
        /// </summary>
        public string Password
        {
            get => Get(string.Empty);
            set
            {
                // Any edit to the password, even to the same value, clears the confirmation.
                ConfirmPassword = string.Empty;
                if (Set(value))
                {
                    Notify(nameof(EnableSubmitButton));
                }
            }
        }

        /// <summary>
        /// Compares exactly, with no trimming.
        /// </summary>
        public bool PasswordMismatch => Password != ConfirmPassword;

        #endregion

        #region Constructor

        public UserCredVM()
        {
            Notify(nameof(EnableSubmitButton));
        }

        #endregion

        #region Life Cycle

        #endregion

        #region Event Triggers

        #endregion

        #region Completed Methods

        public bool HasPasswordError()
        {
            // The mismatch is checked first, so at most one alert shows per call.
            if (PasswordMismatch)
            {
                Tools.DisplayAlert(Tools.Translate("L_Error_Passwords_mismatch"), "L_Attention");
                return true;
            }

            // The untrimmed length is used, so spaces count toward PASSWORD_LEN.
            if (Password.Length < AppConstant.PASSWORD_LEN)
            {
                Tools.DisplayAlert(Tools.Translate("L_Error_Password_length", AppConstant.PASSWORD_LEN), "L_Attention");
                return true;
            }
            return false;
        }

        #endregion
    }
}
