using MiteDex.Helper;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace MiteDex.Tests
{
    [Collection(AppCollection.Name)]
    public class ClaimsTests
    {
        private readonly ITestOutputHelper _out;
        public ClaimsTests(ITestOutputHelper o) => _out = o;

        [Fact]
        public void Probe()
        {
            using var app = new TestApp();
            app.SignIn();
            app.Run("tap 4", "tap Your Vehicle", "tap Vehicle");
            _out.WriteLine(app.Screen);
            var s = app.OnUi(() =>
            {
                var page = (ContentPage)((NavigationPage)Application.Current.MainPage.Navigation.ModalStack.Last()).CurrentPage;
                var stack = (StackLayout)((StackLayout)((ScrollView)page.Content).Content).Children[0];
                var p = (Picker)stack.Children[0];
                return $"vis={p.IsVisible} items={p.ItemsSource?.Count} title={p.Title} stackvis={stack.IsVisible} n={stack.Children.Count}";
            });
            _out.WriteLine(s);
        }
    }
}
