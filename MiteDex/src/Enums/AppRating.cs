/*
 * Enumerates the answers RateNow, Later and Never; NULL comes first, so default(AppRating) means
 * no choice.
 */
namespace MiteDex.Enums
{
    public enum AppRating
    {
        NULL,
        RateNow,
        Later,
        Never
    }
}
