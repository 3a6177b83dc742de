/*
 * Checks app start-up: the login page in the default language, Spanish chosen from the device
 * culture on a first start, the theme dictionary swapped with the system theme, sleep and resume
 * keeping typed text, and the backdoor version call.
 */
using System.Globalization;
using MiteDex.Resources.ResourceDictionaries.Themes;
using MiteDex.Views.InitialPages;
using Xamarin.Forms;
using Xunit;

namespace MiteDex.Tests
{
    [Collection(AppCollection.Name)]
    public class StartTests
    {
        [Fact]
        public void StartShowsTheTranslatedLoginPage()
        {
            using var app = new TestApp();
            var page = app.OnUi(() => ((NavigationPage)Application.Current.MainPage).CurrentPage);
            Assert.IsType<LoginPage>(page);
            Assert.Contains("Log In", app.Screen);
            Assert.Contains("Remember Me", app.Screen);
        }

        [Fact]
        public void SpanishDeviceCulturePicksSpanishOnTheFirstStart()
        {
            // The default culture is process-wide, so it is restored in finally even if an
            // assertion fails.
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("es-MX");
            try
            {
                using var app = new TestApp();
                Assert.Equal("es", Xamarin.Essentials.Preferences.Get("Language", null));
                Assert.Contains("Recordarme", app.Screen);
                // The choice reaches the stored Language preference, the page text and the Java
                // default locale.
                Assert.Equal("es", Java.Util.Locale.Default.Language);
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = culture;
            }
        }

        [Fact]
        public void SystemThemeChangeSwapsTheThemeDictionary()
        {
            using var app = new TestApp();
            // The fifth merged dictionary holds exactly one theme dictionary, which the theme
            // change replaces.
            ResourceDictionary Theme() => app.OnUi(() => Application.Current.Resources.MergedDictionaries.ElementAt(4).MergedDictionaries.Single());
            Assert.Same(Light.Resource, Theme());
            app.Run("theme dark");
            Assert.Same(Dark.Resource, Theme());
            // Switching back to light keeps later tests starting from the Light dictionary.
            app.Run("theme light");
        }

        [Fact]
        public void SleepAndResumeKeepTheScreen()
        {
            using var app = new TestApp();
            // Sleep sets AppHelper.Sleeping and resume clears it, with the typed e-mail still on
            // screen.
            app.Run("type email someone@mitedex.test", "sleep");
            Assert.True(MiteDex.Helper.AppHelper.Sleeping);
            var screen = app.Run("resume");
            Assert.False(MiteDex.Helper.AppHelper.Sleeping);
            Assert.Contains("someone@mitedex.test", screen);
        }

        [Fact]
        public void BackDoorReportsTheDeviceVersion()
        {
            using var app = new TestApp();
            // The backdoor answers with the device version string and device name joined by a
            // comma.
            Assert.Contains(Xamarin.Essentials.DeviceInfo.VersionString + "," + Xamarin.Essentials.DeviceInfo.Name, app.Run("backdoor GetCurrentOSVersion"));
        }
    }
}
