/*
 * Covers login, registration, password reset, logout and session expiry through TestApp, plus
 * recovery of the login commands after a throw. Dialogs collect in app.Host.Alerts and are
 * dismissed with "answer" steps; expected messages come through Tools.Translate, so they follow
 * the app's current resource strings. Top reads the current page of the root NavigationPage, and
 * view models are read and changed inside app.OnUi so they are touched on the UI thread. One test
 * seeds an account straight into the server state under its lock instead of registering through
 * the screens.
 */
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.ViewModels.Initial;
using MiteDex.Views.InitialPages;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace MiteDex.Tests
{
    [Collection(AppCollection.Name)]
    public class SignInTests
    {
        /// <summary>
        /// An address not in the seed, so each test that uses it must create the account first.
        /// </summary>
        private const string NewEmail = "new@mitedex.com";

        [Fact]
        public void LogInRefusesEmptyFieldsAndAWrongPasswordThenRemembersTheEmail()
        {
            using (var app = new TestApp())
            {
                // An e-mail alone leaves login disabled because the password is still empty.
                Assert.Contains("loginButton (disabled)", app.Run("type email " + TestApp.Email));
                app.SignIn(password: "wrong-one");
                Assert.Contains("password is incorrect", Assert.Single(app.Host.Alerts).Message);
                Assert.Contains("LoginPage", app.Run("answer OK"));

                // Remember Me is switched on before the accepted sign-in so the address is stored.
                app.Run("toggle rememberMe");
                Assert.Contains("6100100001", app.SignIn());
            }

            // newDevice: false starts a second app over the stored preferences, so the remembered
            // e-mail is filled in and LoginCount reads 1 after one refused and one accepted
            // attempt.
            using var again = new TestApp(newDevice: false);
            Assert.Contains($"email: \"{TestApp.Email}\"", again.Screen);
            Assert.Equal(1, Xamarin.Essentials.Preferences.Get("LoginCount", 0));
            // Another address typed over the remembered one stays, and Remember Me turns off.
            Assert.Contains("email: \"jordan@example.com\"", again.Run("type email jordan@example.com"));
            Assert.Contains("rememberMe: off", again.Screen);
        }

        [Fact]
        public void AnActionThatThrowsLeavesBothCommandsUsable()
        {
            using var app = new TestApp();
            var vm = app.OnUi(() => (LoginVM)Top().BindingContext);
            // The synchronous command lets the exception escape OnUi, while the async one with an
            // unknown name throws nothing at the caller and its error reaches Host.Errors only
            // once "show" runs the UI.
            Assert.Throws<NotImplementedException>(() => app.OnUi(() => { vm.Action.Execute(1.5); return true; }));
            app.OnUi(() => { vm.ActionAsync.Execute("UNKNOWN"); return true; });
            app.Run("show");
            Assert.IsType<NotImplementedException>(Assert.Single(app.Host.Errors));
            // After both failures each command can still execute, so neither stays stuck busy.
            Assert.True(app.OnUi(() => vm.Action.CanExecute(null) && vm.ActionAsync.CanExecute(null)));
        }

        [Fact]
        public void RegisteredAccountLogsInToItsPolicy()
        {
            using var app = new TestApp();
            // Every registration field is filled before submitting; the screen check confirms the
            // typed e-mail landed in the form.
            app.Run("tap register", "type email " + NewEmail, "type confirmEmail " + NewEmail, "type password secret123",
                "type confirmPassword secret123", "type policyNumber 6100100002", "type zipCode 80202");
            Assert.Contains($"email: \"{NewEmail}\"", app.Screen);
            app.Run("tap registerButton");
            Assert.Equal(Translate("L_Registration_successful"), Assert.Single(app.Host.Alerts).Message);
            Assert.Contains("LoginPage", app.Run("answer OK"));
            // The new account logs in to the policy number given at registration.
            Assert.Contains("6100100002", app.SignIn(NewEmail, "secret123"));
        }

        /// <summary>
        /// Rows are arranged so several rules fail at once and only the first is shown; row 1,
        /// where both e-mails and both passwords differ, gets the combined message.
        /// </summary>
        [Theory]
        [InlineData("a@b.com", "a@b.co", "secret1", "secret2", "L_Error_EmailPasswords")]
        [InlineData("a@b.com", "a@b.co", "secret1", "secret1", "L_Error_Emails_mismatch")]
        [InlineData("a@b.test", "a@b.test", "secret1", "secret1", "L_Invalid_email")]
        [InlineData("a@b.com", "a@b.com", "secret1", "secret2", "L_Error_Passwords_mismatch")]
        [InlineData("a@b.com", "a@b.com", "abc", "abc", "L_Error_Password_length")]
        public void RegistrationShowsTheFirstFailingRule(string email, string confirmEmail, string password, string confirmPassword, string key)
        {
            using var app = new TestApp();
            app.Run("tap register");
            app.OnUi(() =>
            {
                var vm = (RegistrationVM)Top().BindingContext;
                vm.EmailAddress = email;
                vm.ConfirmEmailAddress = confirmEmail;
                vm.Password = password;
                vm.ConfirmPassword = confirmPassword;
                vm.PolicyNumber = "6100100002";
                vm.ZipCode = "80202";
                return vm;
            });
            app.Run("show", "tap registerButton");
            // Every key is translated with the same argument 6, and the refused form stays on
            // RegistrationPage.
            Assert.Equal(Translate(key, 6), Assert.Single(app.Host.Alerts).Message);
            Assert.IsType<RegistrationPage>(app.OnUi(Top));
        }

        [Fact]
        public void ResetPasswordSetsANewPasswordThatLogsIn()
        {
            using var app = new TestApp();
            // The account is written straight into the server state, locked while it changes, so
            // the test starts at the reset screen.
            lock (app.Server.State)
                app.Server.State.Users("Register", null, new JObject { ["username"] = NewEmail, ["password"] = "secret123", ["policyNumber"] = "6100100002", ["zipCode"] = "80202" }, false);
            app.Run("tap forgotPassword", "type email " + NewEmail, "tap submitButton");
            // The temporary password is the last word of the last message in the server's outbox.
            var temporary = app.Server.State.Outbox.Last().Split(' ').Last();
            app.Run($"type temporaryPassword {temporary}", "type password newpass123", "type confirmPassword newpass123", "tap submitButton");
            Assert.Equal(Translate("L_Reset_Password_successful"), Assert.Single(app.Host.Alerts).Message);
            Assert.Contains("LoginPage", app.Run("answer OK"));
            Assert.Contains("6100100002", app.SignIn(NewEmail, "newpass123"));
        }

        [Fact]
        public void ResetPasswordChecksTheEmailAndAsksBeforeCancellingTheSecondStep()
        {
            using var app = new TestApp();
            // A .test address is refused before any reset starts.
            app.Run("tap forgotPassword", "type email demo@mitedex.test", "tap submitButton");
            Assert.Equal(Translate("L_Invalid_email"), Assert.Single(app.Host.Alerts).Message);
            app.Run("answer OK");
            var vm = app.OnUi(() => (ResetPasswordVM)Top().BindingContext);
            // The second step stays hidden, and even when forced visible a temporary password
            // alone does not enable submit.
            Assert.False(vm.IsVisible);
            Assert.False(app.OnUi(() => { vm.IsVisible = true; vm.TemporaryPassword = "x"; return vm.EnableSubmitButton; }));

            // Cancelling the second step warns first, and the page stays until the confirming
            // answer returns to LoginPage.
            app.Run("tap cancelButton");
            Assert.Contains(Translate("L_Warn_Reset_password"), Assert.Single(app.Host.Alerts).Message);
            Assert.IsType<ResetPasswordPage>(app.OnUi(Top));
            Assert.Contains("LoginPage", app.Run("answer " + Translate("L_Yes_Cancel_This_Action")));
        }

        [Fact]
        public void LogOutFromTheMenuEndsTheSession()
        {
            using var app = new TestApp();
            app.SignIn();
            app.Run("tap menuButton", "tap Log Out");
            Assert.Equal(Translate("L_sure_log_out"), Assert.Single(app.Host.Alerts).Message);
            Assert.Contains("LoginPage", app.Run("answer Yes"));
            // Logging out clears all three: the logged-in flag, the loaded policy and the active
            // session.
            Assert.False(app.OnUi(() => AppHelper.IsUserLoggedIn || AppValues.Instance.PolicyDetails != null || SessionManager.Instance.IsSessionActive));
        }

        /// <summary>
        /// With a 2 s session and a 2.5 s wait: awake it signs out; asleep then resumed it signs
        /// out; asleep with a biometric prompt up it stays signed in and shows no timeout alert.
        /// </summary>
        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, false, true)]
        [InlineData(true, true, false)]
        public void ExpiredSessionSignsOut(bool asleep, bool biometricPrompt, bool signedOut)
        {
            using var app = new TestApp();
            app.OnUi(() => SessionManager.Instance.SessionDuration = TimeSpan.FromSeconds(2));
            app.SignIn();
            if (asleep)
                app.Run("sleep");
            app.OnUi(() => DependencyService.Get<Interfaces.External.IBiometrics>().OnBiometrics = biometricPrompt);
            app.Run("wait 2.5");
            if (asleep)
                app.Run("resume");
            // The prompt flag is reset before asserting so the shared biometrics service does not
            // carry it into later tests.
            app.OnUi(() => DependencyService.Get<Interfaces.External.IBiometrics>().OnBiometrics = false);
            Assert.Equal(signedOut, app.Screen.Contains("LoginPage"));
            Assert.Equal(signedOut ? 1 : 0, app.Host.Alerts.Count(a => a.Title == Translate("L_Session_Timeout")));
        }

        private static Page Top() => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        private static string Translate(string key, params object[] args) => Tools.Translate(key, args);
    }
}
