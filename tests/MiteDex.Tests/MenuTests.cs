/*
 * Signs in through TestApp and walks the master page's menu and the screens it opens: home
 * buttons, account, contact, what's new, language, policy switching and adding, and the policy
 * tabs. SignedIn gives each test a fresh signed-in app, Menu opens the menu and taps an item, and
 * Top reads the current page from the NavigationPage main page on the UI thread. The language test
 * restarts the app to check the choice was kept.
 */
using System.Linq;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.ViewModels;
using MiteDex.Views;
using MiteDex.Views.MenuPages;
using Xamarin.Forms;
using Xunit;

namespace MiteDex.Tests
{
    /// <summary>The master page's menu and the screens it opens, each reached after a real sign-in.</summary>
    [Collection(AppCollection.Name)]
    public class MenuTests
    {
        [Fact]
        public void MenuOpensClosesAndSwapsTheViewAndTitle()
        {
            using var app = SignedIn();
            Assert.Contains("Log Out", app.Run("tap menuButton"));
            // Tapping outside the menu closes it.
            Assert.DoesNotContain("Log Out", app.Run("tap empty area"));
            // Choosing an item swaps the view and gives the top page the item's title.
            Assert.Contains("Row: General Help", Menu(app, "Contact Us"));
            Assert.Equal("Contact Us", Top(app).Title);
            Assert.Contains("Welcome, Jordan", Menu(app, "Home"));
            Assert.Equal("Home", Top(app).Title);
        }

        [Fact]
        public void HomeShowsThePolicyAndItsButtonsOpenTheirScreens()
        {
            using var app = SignedIn();
            Assert.Contains("Policy Number: 6100100001", app.Screen);
            Assert.Contains("Status: Active", app.Screen);
            foreach (var (button, page) in new[] { ("My Policy", "PolicyCarouselPage"), ("Make Payment", "PaymentPage"), ("Report Claim", "NewClaimPage") })
            {
                // Each button pushes its page, and back returns home before the next one.
                app.Run($"tap {button}");
                Assert.Equal(page, Top(app).GetType().Name);
                app.Run("back");
            }
            // ID Cards first asks with an alert which vehicle to show; the answer opens the card
            // page.
            app.Run("tap ID Cards");
            Assert.Equal("Select a Vehicle", app.Host.Alerts.Single().Title);
            app.Run("answer 2019 Honda Civic");
            Assert.Equal("IDCardPage", Top(app).GetType().Name);
        }

        [Fact]
        public void AccountShowsThePolicyholderOfTheLoadedPolicy()
        {
            using var app = SignedIn();
            var screen = Menu(app, "Account");
            Assert.Contains("Jordan A Rivera", screen);
            Assert.Contains("1450 N Lake Shore Dr, Apt 12B, Chicago, IL 60610", screen);
            Assert.Contains("(312) 555-0187", screen);
            Assert.Contains("demo@example.com", screen);
        }

        [Fact]
        public void AccountShowsTheGaragingAddressNotTheMailingOne()
        {
            using var app = SignedIn();
            Menu(app, "Other Policies");
            app.Run("tap 6100100003");
            // The value for a label is the trimmed line right after it.
            var lines = Menu(app, "Account").Split('\n').Select(l => l.Trim()).ToList();
            Assert.Equal("815 S 2nd St, Springfield, IL 62704", lines[lines.IndexOf("Mailing Address") + 1]);
            Assert.Equal("Not Specified", lines[lines.IndexOf("Garaging Address") + 1]);
        }

        [Fact]
        public void ContactUsDialsANumberOnlyOnceConfirmed()
        {
            using var app = SignedIn();
            Assert.Contains("Agent | (312) 555-0142", Menu(app, "Contact Us"));
            app.Run("tap Claims");
            Assert.Equal("Call (630) 555-0101?", app.Host.Alerts.Single().Title);
            // Answering No must leave that number undialled.
            app.Run("answer No");
            Assert.NotEqual("(630) 555-0101", Xamarin.Essentials.PhoneDialer.LastNumber);
            app.Run("tap General Help", "answer Yes");
            Assert.Equal("(800) 555-0100", Xamarin.Essentials.PhoneDialer.LastNumber);
        }

        [Fact]
        public void WhatsNewListsTheReleaseItems()
        {
            using var app = SignedIn();
            var screen = Menu(app, "What's New");
            Assert.Contains("- Access Multiple Documents |", screen);
            Assert.Contains("- Language |", screen);
            Assert.Contains("- Add Policy |", screen);
        }

        [Fact]
        public void ChosenLanguageTranslatesTheScreensAndIsKeptForTheNextStart()
        {
            using (var app = SignedIn())
            {
                // Asked from a worker thread, the sheet keeps its colored button too.
                var sheet = Task.Run(() => MiteDex.Helper.Tools.DisplayActionSheet("Change?", "L_Cancel", "Change to Spanish"));
                // Gives the sheet time to reach the UI thread before the alert is read.
                app.Run("wait 0.2");
                Assert.Equal("Change to Spanish", app.Host.Alerts.Single().Buttons[0]);
                app.Run("answer Change to Spanish");
                Assert.Equal("Change to Spanish", sheet.Result);

                Menu(app, "Settings");
                app.Run("tap Language", "tap Spanish");
                // Choosing a language asks for confirmation; once answered, screens and menu item
                // names come up in Spanish.
                Assert.Equal("Change to Spanish", app.Host.Alerts.Single().Buttons[0]);
                Assert.Contains("Notificaciones", app.Run("answer Change to Spanish"));
                Assert.Contains("Row: Ayuda general", Menu(app, "Contáctenos"));
                Assert.Contains("Hola, Jordan", Menu(app, "Inicio"));
            }
            using var next = new TestApp(newDevice: false);
            // A new start shows the login page already in Spanish.
            Assert.Contains("Recordarme", next.Screen);
        }

        [Fact]
        public void ChoosingAnotherPolicyLoadsItOnTheHomeView()
        {
            using var app = SignedIn();
            var screen = Menu(app, "Other Policies");
            Assert.Contains("6100100001", screen);
            screen = app.Run("tap 6100100003");
            Assert.IsType<MasterPage>(Top(app));
            Assert.Contains("Policy Number: 6100100003", screen);
            // The loaded policy in AppValues changes too, not just the text on screen.
            Assert.Equal("6100100003", app.OnUi(() => AppValues.Instance.PolicyDetails.PolicyInstance.InsuranceNumber));
        }

        [Fact]
        public void AddedPolicyJoinsTheListAndCanBeChosen()
        {
            using var app = SignedIn();
            Menu(app, "Other Policies");
            // Entries 1 and 2 are the policy number and its ZIP.
            app.Run("tap Add Policy", "type 1 6100100002", "type 2 80202", "tap Add");
            Assert.Equal("The policy was successfully added.", app.Host.Alerts.Single().Message);
            Assert.Contains("Policy Number: 6100100002 | Status: Active", app.Run("answer OK"));
            // After OK the list page stays on top with the new policy, and tapping it loads that
            // policy.
            Assert.IsType<MultiplePoliciesPage>(Top(app));
            Assert.Contains("Welcome, Taylor", app.Run("tap 6100100002"));
        }

        /// <summary>
        /// Nine digits or a four-digit ZIP is refused; the form stays open and the list still holds
        /// its two policies.
        /// </summary>
        [Theory]
        [InlineData("610010000", "80202", "Please enter a valid 10-digit policy number.")]
        [InlineData("6100100002", "8020", "Please enter a valid 5-digit ZIP code.")]
        public void AddPolicyRefusesAShortNumberOrZip(string number, string zip, string message)
        {
            using var app = SignedIn();
            Menu(app, "Other Policies");
            app.Run("tap Add Policy", $"type 1 {number}", $"type 2 {zip}", "tap Add");
            Assert.Equal(message, app.Host.Alerts.Single().Message);
            app.Run("answer OK");
            Assert.IsType<AddPolicyPage>(Top(app));
            Assert.Equal(2, app.OnUi(() => AppValues.Instance.LookupPolicies.Count));
        }

        [Fact]
        public void PolicyTabsFollowTapsAndSwipes()
        {
            using var app = SignedIn();
            app.Run("tap My Policy");
            // Reads CurrentTab from the carousel's view model on the UI thread.
            string Tab() => app.OnUi(() => ((PolicyCarouselVM)Top(app).BindingContext).CurrentTab);
            Assert.Contains("Current Amount Due", app.Run("tap Billing"));
            Assert.Equal("Billing", Tab());
            Assert.Contains("Claims History", app.Run("tap Claims"));
            Assert.Equal("Claims", Tab());
            // Swiping right moves back one tab: Claims to Billing, then Billing to Details.
            Assert.Contains("Current Amount Due", app.Run("swipe right"));
            Assert.Equal("Billing", Tab());
            Assert.Contains("Policy Declarations", app.Run("swipe right"));
            Assert.Equal("Details", Tab());
        }

        #region Helpers
        /// <summary>
        /// The caller owns the returned app and must dispose it.
        /// </summary>
        private static TestApp SignedIn()
        {
            var app = new TestApp();
            app.SignIn();
            return app;
        }

        private static string Menu(TestApp app, string item) => app.Run("tap menuButton", $"tap {item}");

        private static Page Top(TestApp app) => app.OnUi(() => ((NavigationPage)Application.Current.MainPage).CurrentPage);
        #endregion
    }
}
