// Stand-in for the Android SDK classes the Android parts use: Android.App.Application and Activity,
// Android.Content.Context, Android.Content.Res.Resources and Configuration, Android.Util.DisplayMetrics,
// Android.Webkit.CookieManager.
using System;
using System.Globalization;
using Android.Content.Res;
using Java.Util;

namespace Android.App
{
    public class Application
    {
        /// <summary>
        /// The application's context.
        /// </summary>
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }

    public class Activity : Android.Content.Context
    {
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public Context() : this(new Configuration())
        {
        }

        private Context(Configuration configuration) => Resources = new Resources(configuration);

        public Resources Resources { get; }

        /// <summary>
        /// A new context whose resources use a copy of the given configuration.
        /// </summary>
        public Context CreateConfigurationContext(Configuration overrideConfiguration) =>
            new Context(new Configuration(overrideConfiguration));
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Resources(Configuration configuration) => Configuration = configuration;

        public Configuration Configuration { get; private set; }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>
        /// These resources take a copy of the given configuration from now on.
        /// </summary>
        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics) =>
            Configuration = new Configuration(config);
    }

    public class Configuration : Java.Lang.Object
    {
        public const int LayoutDirectionLtr = 0;
        public const int LayoutDirectionRtl = 1;

        public Configuration()
        {
            Locale = Locale.Default;
        }

        public Configuration(Configuration o)
        {
            Locale = o.Locale;
            LayoutDirection = o.LayoutDirection;
        }

        public Locale Locale { get; private set; }

        /// <summary>
        /// LayoutDirectionLtr or LayoutDirectionRtl.
        /// </summary>
        public int LayoutDirection { get; private set; }

        public void SetLocale(Locale loc) => Locale = loc;

        /// <summary>
        /// Right-to-left when the locale's language is written so.
        /// </summary>
        public void SetLayoutDirection(Locale loc)
        {
            bool rtl;
            try
            {
                rtl = !string.IsNullOrEmpty(loc?.Language) && new CultureInfo(loc.Language).TextInfo.IsRightToLeft;
            }
            catch (CultureNotFoundException)
            {
                rtl = false;
            }
            LayoutDirection = rtl ? LayoutDirectionRtl : LayoutDirectionLtr;
        }
    }
}

namespace Android.Util
{
    /// <summary>
    /// The display's size and density; this host has no display, so it holds nothing.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object
    {
    }
}

namespace Android.Webkit
{
    public interface IValueCallback : Android.Runtime.IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    /// <summary>
    /// The web view cookie store; this host has no web view, so it holds no cookies and only counts the clears.
    /// </summary>
    public class CookieManager : Java.Lang.Object
    {
        private CookieManager()
        {
        }

        public static CookieManager Instance { get; } = new CookieManager();

        /// <summary>
        /// How many times RemoveAllCookies ran.
        /// </summary>
        public int ClearedCount { get; private set; }

        public void RemoveAllCookies(IValueCallback callback)
        {
            ClearedCount++;
            Console.WriteLine("[cookies] all cookies removed");
            callback?.OnReceiveValue(null);
        }
    }
}
