/*
 * Checks where the app's logs go: the sign-in entry in the portal server's log file, a warning
 * tracked to App Center with attachments when biometric sign-in finds no stored credentials, and
 * crash files written at an unhandled exception, then attached and removed at the next start. File
 * locations come from environment variables and PlatformTools.libraryPath. WaitFor polls because
 * the server entry may appear after sign-in returns.
 */
using System.Reflection;
using MiteDex.Helper;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xunit;

namespace MiteDex.Tests
{
    /// <summary>Log entries to the PortalServer, Warn and Error to App Center, crash files to the next start.</summary>
    [Collection(AppCollection.Name)]
    public class LoggingTests
    {
        [Fact]
        public void SignInLogEntryReachesTheServerLogWithTheLoggedFields()
        {
            using var app = new TestApp();
            app.SignIn();
            var entry = WaitFor(() => File.ReadAllLines(Environment.GetEnvironmentVariable("PORTAL_LOG_FILE"))
                .LastOrDefault(l => l.Contains("User Logged in with REGULAR_LOGIN")));
            // The user field sits as escaped JSON inside the entry, hence the backslash-quote
            // pairs.
            foreach (var field in new[] { "\"Class\":\"LoginVM\"", "\"Method\":\"ChangeMainPage\"", "\"Application\":\"Mobile\"", "\"User\\\":\\\"" + TestApp.Email, "\"Version\":\"" })
                Assert.Contains(field, entry);
        }

        [Fact]
        public void BiometricSignInWithoutStoredCredentialsWarnsAppCenterWithAttachments()
        {
            // An app started and disposed without sign-in leaves no stored credentials for the
            // biometric start to find.
            using (new TestApp()) { }
            Preferences.Set("EnableBiometrics", true);
            using var app = new TestApp(newDevice: false);
            app.Run("answer succeed");
            Assert.Equal("Attention", app.Host.Alerts.Single().Title);
            var warn = Crashes.TrackedErrors.Last();
            Assert.Equal("Warn", warn.Properties["Action"]);
            Assert.Equal("LoginVM", warn.Properties["Class"]);
            Assert.Equal(new[] { "UserInfo.txt", "RecordedEvents.txt" }, warn.Attachments.Select(a => a.FileName));
            // The same warning text is also written to the local App Center log file.
            Assert.Contains("Secure Storage returned null values.", File.ReadAllText(Environment.GetEnvironmentVariable("MITEDEX_APPCENTER_LOG")));
        }

        [Fact]
        public void CrashWritesItsFilesAndTheNextStartAttachesAndLogsThem()
        {
            var username = Path.Combine(PlatformTools.libraryPath, "Username.json");
            var properties = Path.Combine(PlatformTools.libraryPath, "CustomCrashProperties.txt");
            using (var app = new TestApp())
            {
                app.SignIn();
                // The private static handler is called through reflection with a forced exception,
                // as an unhandled crash would call it; it must write the user and policy files.
                app.OnUi(() => typeof(AppContext).GetMethod("OnUnhandledException", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { new InvalidOperationException("forced crash") }));
                Assert.Contains(TestApp.Email, File.ReadAllText(username));
                Assert.Contains("6100100001", File.ReadAllText(properties));
            }
            // Read first so the restart is checked as a delta.
            var starts = AppCenter.StartCount;
            using var next = new TestApp(newDevice: false);
            // The sleep and resume commands drive the app lifecycle; App Center must be started
            // exactly once more.
            next.Run("sleep", "resume");
            Assert.Equal(starts + 1, AppCenter.StartCount);
            var crash = Crashes.TrackedErrors.Single(e => e.Kind == "crash" && e.Exception.Contains("forced crash"));
            Assert.Contains(TestApp.Email, crash.Attachments.Single(a => a.FileName == "CustomCrashProperties.txt").Text);
            Assert.Contains(Crashes.TrackedErrors, e => e.Properties.TryGetValue("Note", out var note) && note == "Crash Report");
            // Both crash files must be gone once they are attached.
            Assert.False(File.Exists(username) || File.Exists(properties));
        }

        private static string WaitFor(Func<string> read)
        {
            // Polls up to 50 times with 100 ms between reads, about five seconds, returning the
            // first non-null value; one final read then throws if still nothing.
            for (var i = 0; i < 50; i++, Thread.Sleep(100))
                if (read() is string found)
                    return found;
            return read() ?? throw new Xunit.Sdk.XunitException("not found in time");
        }
    }
}
