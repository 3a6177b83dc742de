/*
 * Runs a two-stage password reset. First, Submit sends a reset email for a valid address. When the
 * service reports success, IsVisible turns on and shows the temporary-password and new-password
 * fields. Reset Password then validates the new password and sends it with the temporary one. The
 * submit rule and the Cancel behaviour both depend on which stage is showing.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Interfaces.External;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;

namespace MiteDex.ViewModels.Initial
{
    public class ResetPasswordVM : UserCredVM
    {
        #region Private Methods

        #endregion

        #region Public Methods

        /// <summary>
        /// In stage one only a non-blank email is needed. In stage two the temporary password and
        /// both password fields must be non-blank.
        /// </summary>
        public override bool EnableSubmitButton => IsVisible ? !string.IsNullOrEmpty(TemporaryPassword.Trim()) && !EmptyPasswords : !EmptyEmail;

        public bool IsVisible
        {
            get => Get(false);
            set
            {
                if (Set(value))
                {
                    Notify(nameof(EnableSubmitButton));
                }
            }
        }

        public string TemporaryPassword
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
        public override async Task StringActionAsync(string str)
        {
            switch (str)
            {
                case "Submit":
                    if (Tools.IsValidEmail(EmailAddress, true))
                        await Task.Run(SendResetPasswordEmail).ConfigureAwait(false);
                    return;

                case "Reset Password":
                    if (!HasPasswordError())
                        await Task.Run(ResetPassword).ConfigureAwait(false);
                    return;

                case "Cancel":
                    // Short-circuits: in stage one the page pops without asking. In stage two it
                    // pops only if the user confirms.
                    if (!IsVisible || await Tools.PerformCancel(Tools.Translate("L_Warn_Reset_password")).ConfigureAwait(false))
                    {
                        Tools.TryPopPage(CurrentPage.Navigation);
                        Notify(nameof(EnableSubmitButton));
                    }
                    return;

                default:
                    throw new NotImplementedException($"Please implement case '{str}' for action '{nameof(StringActionAsync)}'.");
            }
        }
        #endregion

        #region Completed Methods

        private void ResetPassword()
        {
            var login = this.CallService(() => InsuredPortalService.ResetPassword(EmailAddress, TemporaryPassword, Password));
            // Any non-null result counts as success.
            if (login != null)
            {
                Tools.DisplayAlert(Tools.Translate("L_Reset_Password_successful"), "L_Attention");
                Tools.TryPopPage(CurrentPage.Navigation);
            }
        }

        private void SendResetPasswordEmail()
        {
            if (this.CallService(() => InsuredPortalService.SendResetPasswordEmail(EmailAddress)))
            {
                // Set from the background thread. It reveals the second stage and re-evaluates the
                // submit button.
                IsVisible = true;
            }
        }

        #endregion
    }
}
