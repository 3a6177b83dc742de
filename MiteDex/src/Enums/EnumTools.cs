/*
 * Turns stored text back into an AuthenticationTypes value.
 */
using MiteDex.Helper;
using Newtonsoft.Json;

namespace MiteDex.Enums
{
    public static class EnumTools
    {
        /// <summary>
        /// Matches the exact, case-sensitive member name; any other text, including null or
        /// "faceid", falls to the discard arm and gives None instead of throwing.
        /// </summary>
        public static AuthenticationTypes ToEnumAuthenticationType(this string str)
        {
            return str switch
            {
                "Passcode" => AuthenticationTypes.Passcode,
                "TouchID" => AuthenticationTypes.TouchID,
                "FaceID" => AuthenticationTypes.FaceID,
                "Fingerprint" => AuthenticationTypes.Fingerprint,
                "Biometrics" => AuthenticationTypes.Biometrics,
                _ => AuthenticationTypes.None,
            };
        }
    }
}
