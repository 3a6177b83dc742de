using Android.App;
using AndroidX.Biometric;
using MiteDex.Droid.Helper;
using MiteDex.Droid.Helper.BiometricTools;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Interfaces.External;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(Biometrics))]
namespace MiteDex.Droid.Helper
{
    /// <summary>
    /// Biometric sign-in through the AndroidX BiometricPrompt. A failed or cancelled prompt only
    /// closes it; the action runs on success alone.
    /// </summary>
    public class Biometrics : IBiometrics
    {
        private Android.Content.Context context = Android.App.Application.Context;
        private static readonly ILog _Log = LoggerService.GetLog(nameof(Biometrics));

        /// <summary>
        /// True from the moment the prompt opens until it succeeds or closes with an error.
        /// </summary>
        public bool OnBiometrics { get; set; }

        /// <summary>
        /// Fingerprint when the device can authenticate with biometrics, None otherwise.
        /// </summary>
        public AuthenticationTypes GetAuthenticationType()
        {
            return BiometricManager.From(context).CanAuthenticate() == BiometricManager.BiometricSuccess
                ? AuthenticationTypes.Fingerprint
                : AuthenticationTypes.None;
        }

        /// <summary>
        /// Shows the prompt with the given title (or "L_Please_authenticate") and a translated
        /// Cancel button, and runs action once the user is recognised.
        /// </summary>
        public void Authenticate(Func<Task> action, string title = null)
        {
            var callback = new BiometricAuthenticationCallback
            {
                Success = async result =>
                {
                    OnBiometrics = false;
                    try
                    {
                        await action().ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        _Log.Error("While running the action after biometric authentication", ex: ex);
                    }
                },
                // A rejected attempt leaves the prompt open, so OnBiometrics stays true.
                Failed = () => _Log.Info("Biometric attempt rejected"),
                Error = (errorCode, errString) =>
                {
                    OnBiometrics = false;
                    _Log.Info($"Biometric prompt closed ({errorCode}): {errString}");
                }
            };

            var promptInfo = new BiometricPrompt.PromptInfo.Builder()
                .SetTitle(title ?? "L_Please_authenticate".Translate())
                .SetNegativeButtonText("L_Cancel".Translate())
                .Build();

            OnBiometrics = true;
            try
            {
                new BiometricPrompt(new Activity(), null, callback).Authenticate(promptInfo);
            }
            catch (Exception ex)
            {
                OnBiometrics = false;
                _Log.Error("While showing the biometric prompt", ex: ex);
            }
        }
    }
}
