/*
 * Biometric sign-in contract: Authenticate runs an async action with an optional title;
 * GetAuthenticationType reports the available kind.
 */
using System;
using System.Threading.Tasks;
using MiteDex.Enums;

namespace MiteDex.Interfaces.External
{
    public interface IBiometrics
    {
        void Authenticate(Func<Task> action, string title = null);
        AuthenticationTypes GetAuthenticationType();
        bool OnBiometrics { get; set; }
    }
}
