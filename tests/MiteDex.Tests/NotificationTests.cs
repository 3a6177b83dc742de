/*
 * Drives the notification-subscription screens of a signed-in TestApp and checks the seeded list,
 * adding, saving and deleting rows, and the limit on e-mail addresses. OpenNotifications signs in
 * and walks the menu to the page, and Reopen leaves and returns so the list is fetched again,
 * which is how a test proves a change reached the server and not just the screen. The last two
 * tests skip navigation and call DetailNotificationsVM.HasValidFields and TextConverter directly.
 * Every test builds and disposes its own TestApp.
 */
using MiteDex.Helper.Converters;
using MiteDex.Models.InsuredPortal.Notifications;
using MiteDex.ViewModels.Menu.Settings;
using Xunit;

namespace MiteDex.Tests
{
    /// <summary>
    /// xUnit does not run classes in the same collection in parallel, which the shared app and
    /// server state these tests touch depends on.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class NotificationTests
    {
        // Rows of the seeded subscriptions page: [2] e-mail "+", [3] demo (primary), [4] jordan.rivera,
        // [5] SMS "+", [6] the SMS number, [7] the automated-voice number.
        private static string OpenNotifications(TestApp app)
        {
            app.SignIn();
            // Only the screen text after the last step is returned, so callers see the
            // notifications page itself.
            return app.Run("tap menuButton", "tap Settings", "tap Notifications");
        }

        /// <summary>Leaves and reopens the page, so the list comes from the server again.</summary>
        private static string Reopen(TestApp app) => app.Run("back", "tap Notifications");

        [Fact]
        public void SubscriptionsPageShowsTheGroupsTheirRowsAndMyAgent()
        {
            using var app = new TestApp();
            var screen = OpenNotifications(app);
            Assert.Contains("NotificationsPage", screen);
            Assert.Contains("Policy Number: 6100100001", screen);
            Assert.Contains("Status: Active", screen);
            Assert.Contains("Item: demo@example.com (Primary) | Active", screen);
            Assert.Contains("Item: jordan.rivera@example.com | Active", screen);
            Assert.Contains("Item: 3125550187 (Primary) | Active", screen);
            Assert.Contains("Item: 3125550143 (Primary) | Active", screen);
            Assert.Contains("My Agent", screen);
        }

        [Fact]
        public void PlusAddsAnEmailOnTheServerUpToThree()
        {
            using var app = new TestApp();
            OpenNotifications(app);
            // Row 2 is the e-mail "+" row, so a new, empty subscription opens with Add disabled
            // and no delete button.
            var detail = app.Run("tap 2");
            Assert.Contains("DetailNotificationsPage", detail);
            Assert.Contains("submitButton (disabled): Add", detail);
            Assert.DoesNotContain("deleteButton", detail);
            // A valid address enables Add, and submitting returns to the list with the new row
            // already present.
            Assert.Contains("Item: third@mitedex.com | Active", app.Run("type email third@mitedex.com", "tap submitButton"));
            Assert.Contains("Item: third@mitedex.com | Active", Reopen(app));

            // With demo, jordan.rivera and third stored there are three addresses, so "+" now
            // alerts instead of opening a detail page.
            var screen = app.Run("tap 2");
            Assert.Contains("You cannot add more than 3 email addresses.", screen);
            Assert.Contains("NotificationsPage", app.Run("answer OK"));
        }

        [Fact]
        public void OpenedRowsAreSavedAndDeletedOnTheServer()
        {
            using var app = new TestApp();
            OpenNotifications(app);
            // Row 4 is jordan.rivera; Save starts disabled and only a change such as the toggle
            // below enables it.
            Assert.Contains("submitButton (disabled): Save", app.Run("tap 4"));
            Assert.Contains("Successfully updated.", app.Run("toggle promotionalItems", "tap submitButton"));
            var list = app.Run("answer OK");
            // Exactly one line with the address shows that saving updated the stored row instead
            // of adding a second one.
            Assert.Single(list.Split('\n'), line => line.Contains("jordan.rivera@example.com"));

            // Row 7 is the automated-voice number, changed to 3125550144 and saved; row 6 below is
            // the SMS number, which is deleted.
            Assert.Contains("Successfully updated.", app.Run("tap 7", "type phone 3125550144", "tap submitButton"));
            app.Run("answer OK");
            var screen = app.Run("tap 6", "tap deleteButton");
            Assert.DoesNotContain("3125550187", screen);

            screen = Reopen(app);
            Assert.Contains("Item: 3125550144 (Primary) | Active", screen);
            Assert.DoesNotContain("3125550187", screen);
            // The toggle made on row 4 earlier is still off after the reload, so it was saved on
            // the server.
            Assert.Contains("promotionalItems: off", app.Run("tap 4"));
        }

        [Theory]
        [InlineData(DetailNotificationsVM.EMAIL, "second@mitedex.com", true)]
        [InlineData(DetailNotificationsVM.EMAIL, "second@mitedex.test", false)]
        [InlineData(DetailNotificationsVM.SMS, "3125550199", true)]
        [InlineData(DetailNotificationsVM.PHONE, "312555019", false)]
        public void FieldChecksRefuseABadAddressOrNumber(string title, string value, bool valid)
        {
            using var app = new TestApp();
            // Both fields get the same value so whichever one the title selects is checked; an
            // invalid value is expected to raise exactly one alert, a valid one none.
            var result = app.OnUi(() => new DetailNotificationsVM { Title = title, EmailAddress = value, PhoneNumber = value }.HasValidFields());
            Assert.Equal(valid, result);
            Assert.Equal(valid ? 0 : 1, app.Host.Alerts.Count);
        }

        [Theory]
        [InlineData(0, "Add")]
        [InlineData(523, "Save")]
        public void SubmitButtonAddsANewSubscriptionAndSavesAStoredOne(int id, string label)
        {
            var item = new EmailSubscription { Id = id, UserSubscriptionId = 511 };
            // Only Id differs between the rows: 0 is a subscription not yet stored and gets "Add",
            // a stored id such as 523 gets "Save".
            Assert.Equal(label, new TextConverter().Convert(item, typeof(string), "AddOrSave", null));
        }
    }
}
