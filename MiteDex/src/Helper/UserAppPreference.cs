/*
 * Static store for the user's language, theme and app rating choice.
 */
using Xamarin.Essentials;

namespace MiteDex.Helper
{
    public class UserAppPreference
    {
        public static string Language { get; set; }
        public static AppTheme Theme { get; set; }
        public static RatePreference RateApp { get; set; } = new RatePreference();
    }
}
