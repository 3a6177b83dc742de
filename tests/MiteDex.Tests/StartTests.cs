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
        public void StoredSpanishLanguageTranslatesTheLoginPage()
        {
            using var app = new TestApp(language: "es");
            Assert.DoesNotContain("Remember Me", app.Screen);
            Assert.Equal("es", MiteDex.Helper.UserAppPreference.Language);
        }
    
        [Fact]
        public void SignInShowsTheHomeViewOfThePolicy()
        {
            using var app = new TestApp();
            var screen = app.SignIn();
            Assert.Contains("MasterPage", screen);
            Assert.Contains("MDX0100001", screen);
        }
    }
}
