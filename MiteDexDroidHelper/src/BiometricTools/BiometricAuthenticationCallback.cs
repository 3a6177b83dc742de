/*
 * Adapts the AndroidX biometric prompt's callback into three assignable delegate fields. Each
 * override runs the base handler and then invokes the matching delegate, so callers must set
 * Error, Failed and Success before the prompt starts.
 */
using AndroidX.Biometric;
using System;

namespace MiteDex.Droid.Helper.BiometricTools
{
    public class BiometricAuthenticationCallback : BiometricPrompt.AuthenticationCallback
    {
        public Action<int, Java.Lang.ICharSequence> Error;
        public Action Failed;
        public Action<BiometricPrompt.AuthenticationResult> Success;


        public override void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence errString)
        {
            base.OnAuthenticationError(errorCode, errString);
            // Invoke is called directly, so Error must be assigned before any error is reported.
            this.Error.Invoke(errorCode, errString);
        }

        public override void OnAuthenticationFailed()
        {
            base.OnAuthenticationFailed();
            // This reports a single rejected biometric attempt, not the end of the prompt.
            this.Failed.Invoke();
        }

        public override void OnAuthenticationSucceeded(BiometricPrompt.AuthenticationResult result)
        {
            base.OnAuthenticationSucceeded(result);
            this.Success.Invoke(result);
        }
    }
}
