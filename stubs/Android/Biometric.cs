// Stand-in for AndroidX.Biometric (BiometricPrompt, BiometricManager): the sensor is the user, asked through
// BiometricPrompt.AskUser, which the host sets; MITEDEX_BIOMETRIC=none makes the device offer no biometrics.
using System;
using Android.App;
using Android.Content;

namespace AndroidX.Biometric
{
    public class BiometricPrompt : Java.Lang.Object
    {
        #region Constants
        public const int ErrorLockout = 7;
        public const int ErrorNegativeButton = 13;
        #endregion

        #region Fields
        private readonly AuthenticationCallback _callback;
        #endregion

        /// <summary>
        /// The executor is not used: callbacks run on the thread that called Authenticate.
        /// </summary>
        public BiometricPrompt(Activity activity, object executor, AuthenticationCallback callback) => _callback = callback;

        #region Hooks
        /// <summary>
        /// Asks the user to touch the sensor; the argument is the prompt's title. The answer is "succeed", "fail"
        /// or "cancel"; null (no hook) means cancel.
        /// </summary>
        public static Func<string, string> AskUser { get; set; }
        #endregion

        #region Methods
        public void Authenticate(PromptInfo info)
        {
            var answer = (AskUser?.Invoke(info?.Title) ?? "cancel").Trim().ToLowerInvariant();
            switch (answer)
            {
                case "succeed":
                    _callback.OnAuthenticationSucceeded(new AuthenticationResult());
                    break;
                // In this stub, fail reports one rejected touch and then lockout straight away.
                // AndroidX keeps the prompt open after a rejected touch and gives ErrorLockout
                // only after several failures.
                case "fail":
                    _callback.OnAuthenticationFailed();
                    _callback.OnAuthenticationError(ErrorLockout, new Java.Lang.String("Too many attempts"));
                    break;
                default:
                    _callback.OnAuthenticationError(ErrorNegativeButton, new Java.Lang.String(info?.NegativeButtonText ?? "Cancel"));
                    break;
            }
        }
        #endregion

        #region Nested types
        public abstract class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence errString)
            {
            }

            public virtual void OnAuthenticationFailed()
            {
            }

            public virtual void OnAuthenticationSucceeded(AuthenticationResult result)
            {
            }
        }

        public class AuthenticationResult : Java.Lang.Object
        {
        }

        public class PromptInfo : Java.Lang.Object
        {
            private PromptInfo(string title, string negativeButtonText)
            {
                Title = title;
                NegativeButtonText = negativeButtonText;
            }

            public string Title { get; }

            public string NegativeButtonText { get; }

            public class Builder : Java.Lang.Object
            {
                private string _title;
                private string _negativeButtonText;

                public Builder SetTitle(string title)
                {
                    _title = title;
                    return this;
                }

                public Builder SetNegativeButtonText(string negativeButtonText)
                {
                    _negativeButtonText = negativeButtonText;
                    return this;
                }

                /// <summary>
                /// Build checks nothing in this stub. AndroidX's Build throws
                /// IllegalArgumentException when the title or the negative button text is missing
                /// or empty.
                /// </summary>
                public PromptInfo Build() => new PromptInfo(_title, _negativeButtonText);
            }
        }
        #endregion
    }

    public class BiometricManager : Java.Lang.Object
    {
        #region Constants
        public const int BiometricSuccess = 0;
        public const int BiometricErrorNoHardware = 12;
        #endregion

        private BiometricManager()
        {
        }

        #region Methods
        public static BiometricManager From(Context context) => new BiometricManager();

        /// <summary>
        /// BiometricSuccess (a fingerprint sensor), or BiometricErrorNoHardware when MITEDEX_BIOMETRIC is "none".
        /// </summary>
        public int CanAuthenticate() =>
            string.Equals(Environment.GetEnvironmentVariable("MITEDEX_BIOMETRIC"), "none", StringComparison.OrdinalIgnoreCase)
                ? BiometricErrorNoHardware
                : BiometricSuccess;

        /// <summary>
        /// The authenticators argument is ignored in this stub. AndroidX answers for the requested
        /// kinds of authenticator.
        /// </summary>
        public int CanAuthenticate(int authenticators) => CanAuthenticate();
        #endregion
    }
}
