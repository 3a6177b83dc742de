/*
 * Names the kinds of sign-in check; None is first, so it is the default and what EnumTools returns
 * for unknown text.
 */
using MiteDex.Helper;

namespace MiteDex.Enums
{
    public enum AuthenticationTypes
    {
        None,
        Passcode,
        TouchID,
        FaceID,
        Fingerprint,
        Biometrics,
    }
}
