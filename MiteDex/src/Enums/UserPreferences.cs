/*
 * Names the user preference settings: biometrics, rating answer, login count, email, remember-me,
 * date and language, with NULL first as the default.
 */
namespace MiteDex.Enums
{
    public enum UserPreferences
    {
        NULL,
        EnableBiometrics,
        BiometricType,
        AppRating,
        LoginCount,
        EmailAddress,
        RememberMe,
        Date,
        Language
    }
}
