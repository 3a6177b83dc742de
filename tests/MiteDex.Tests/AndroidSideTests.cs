/*
 * Drives a TestApp through sign-in, the settings switch and restarts to check the Android-side
 * behaviour: cookies and the app cache cleared at sign-in, the biometric flag stored only after a
 * fingerprint answer, and the review prompt counter. Preferences outlive a TestApp, so a later
 * instance built with newDevice: false sees what an earlier one stored. Several tests therefore
 * open one app to set state, dispose it, then start another to see what happens at start.
 */
using Xamarin.Essentials;
using Xunit;

namespace MiteDex.Tests
{
    /// <summary>The app's Android side (MiteDexDroidHelper over ComGoogleAndroidPlayCore): cookies, biometrics and in-app review.</summary>
    [Collection(AppCollection.Name)]
    public class AndroidSideTests
    {
        [Fact]
        public void SignInClearsCookiesAndTheAppCache()
        {
            using var app = new TestApp();
            // The temp file plays the app cache; sign-in must delete it, as the last assertion
            // checks.
            var cached = Path.Combine(Path.GetTempPath(), "cached.txt");
            File.WriteAllText(cached, "x");
            // The count is read first so the check is a delta of exactly one clear, whatever
            // earlier tests in the collection did.
            var cleared = Android.Webkit.CookieManager.Instance.ClearedCount;
            Assert.Contains("6100100001", app.SignIn());
            Assert.Equal(cleared + 1, Android.Webkit.CookieManager.Instance.ClearedCount);
            Assert.False(File.Exists(cached));
        }

        [Theory]
        [InlineData("succeed", true, "Fingerprint | On")]
        [InlineData("cancel", false, "Fingerprint | Off")]
        public void SettingsSwitchStoresBiometricSignInOnlyAfterTheFingerprint(string answer, bool enabled, string shown)
        {
            using var app = new TestApp();
            app.SignIn();
            // The flag must not be stored by the toggle itself; the fingerprint alert must appear
            // first.
            app.Run("tap menuButton", "tap Settings", "tap Fingerprint", "toggle 4");
            Assert.Equal("Fingerprint", app.Host.Alerts.Single().Title);
            Assert.Contains(shown, app.Run("answer " + answer));
            // Only a successful answer writes true; a cancel leaves the default false and the
            // switch shows Off.
            Assert.Equal(enabled, Preferences.Get("EnableBiometrics", false));
        }

        [Fact]
        public void BiometricSignInPromptsAtStartAndFromTheLoginPageWithTheLastTypedCredentials()
        {
            using (var typed = new TestApp())
            {
                // This first app signs in so the typed credentials are kept; the wait runs before
                // it is disposed.
                typed.SignIn();
                typed.Run("wait 1");
            }
            Preferences.Set("EnableBiometrics", true);
            using var app = new TestApp(newDevice: false);
            Assert.Equal("Fingerprint", app.Host.Alerts.Single().Title);
            // A failed fingerprint at start leaves the login page; its button prompts again, where
            // cancel stays and success signs in with the kept credentials.
            Assert.Contains("LoginPage", app.Run("answer fail"));
            Assert.Contains("LoginPage", app.Run("tap Log in with Biometric Info", "answer cancel"));
            Assert.Contains("6100100001", app.Run("tap Log in with Biometric Info", "answer succeed"));
        }

        [Fact]
        public void ThirdSignInBringsTheReviewFlowAtTheNextStartOncePerMonth()
        {
            using (var app = new TestApp())
            {
                // The counter starts at 2, so this sign-in is the third, which brings the review
                // alert at the next start.
                Preferences.Set("LoginCount", 2);
                app.SignIn();
            }
            using (var next = new TestApp(newDevice: false))
            {
                Assert.Equal("Review", next.Host.Alerts.Single().Title);
                next.Run("answer rate");
                // Rating resets the counter to zero.
                Assert.Equal(0, Preferences.Get("LoginCount", -1));
            }
            // The counter is over the threshold again, yet a start in the same month shows no
            // alert.
            Preferences.Set("LoginCount", 3);
            using var sameMonth = new TestApp(newDevice: false);
            Assert.Empty(sameMonth.Host.Alerts);
        }
    }
}
