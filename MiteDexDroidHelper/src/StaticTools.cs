/*
 * Applies a locale to an Android context in one call by setting the default locale, the locale and
 * layout direction of the resources' configuration, and then the resources themselves.
 */
using Android.Content;
using Java.Util;

namespace MiteDex.Droid.Helper
{
    public static class StaticTools
    {
        public static void SetLocale(this Context context, Locale locale)
        {
            // Changes the process-wide default locale, not only this context's configuration.
            Locale.Default = locale;

            var resources = context.Resources;
            var configuration = resources.Configuration;
            configuration.SetLocale(locale);
            configuration.SetLayoutDirection(locale);

            context.CreateConfigurationContext(configuration);
            // The locale reaches this context's resources here, because the context returned by
            // the call above is not kept.
            resources.UpdateConfiguration(configuration, resources.DisplayMetrics);
        }
    }
}
