/*
 * Exercises billing and payments end to end through TestApp: the billing tab and its receipt PDF,
 * card and bank payments that the test server records in its log, and the PaymentVM rules that
 * filter the other-amount text, enable submit and refuse wrong payments. View models and app state
 * are touched only inside app.OnUi, while screens are read back as text from app.Run. The Lines
 * helper flattens a screen so a label and the value under it can be matched as one string.
 */
using System.Collections.Generic;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.ViewModels.TabBilling;
using MiteDex.Views.Misc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace MiteDex.Tests
{
    [Collection(AppCollection.Name)]
    public class BillingTests
    {
        [Fact]
        public void BillingTabShowsAmountDueAndHistoryAndATapOpensTheReceipt()
        {
            using var app = new TestApp();
            app.SignIn();
            // The tab must show both the amount due and the larger maximum amount, and history
            // rows in the form "Item: amount | date".
            var screen = app.Run("tap My Policy", "tap Billing");
            Assert.Contains("$154.00", screen);
            Assert.Contains("$308.00", screen);
            Assert.Contains("01-01-2027", screen);
            Assert.Contains("Item: $154.00 | 12-01-2026", screen);

            // Tapping a history row writes the receipt to a file and hands it to Launcher; the
            // file must begin with the PDF header.
            app.Run("tap 12-01-2026");
            Assert.EndsWith("Payment Receipt.pdf", Launcher.LastRequest.File.FullPath);
            Assert.StartsWith("%PDF", File.ReadAllText(Launcher.LastRequest.File.FullPath));
        }

        [Fact]
        public void CancelPendingWithoutACancellationDateShowsAnEmptyDueDate()
        {
            using var app = new TestApp();
            app.SignIn();
            // The loaded policy is changed on the UI thread before the tab opens, so the billing
            // view is built from a cancel-pending status with no cancellation date and must still
            // render without errors.
            app.OnUi(() =>
            {
                AppValues.Instance.PolicyDetails.PolicyInstance.PolicyStatus.Label = "Cancel Pending";
                AppValues.Instance.PolicyDetails.PolicyInstance.CancellationDate = null;
                return true;
            });
            var screen = app.Run("tap My Policy", "tap Billing");
            Assert.Contains("Cancel Date", screen);
            Assert.Empty(app.Host.Errors);
        }

        [Fact]
        public void CardPaymentFromBillingSavesTheCardAndChangesTheBalanceShown()
        {
            using var app = new TestApp();
            app.SignIn();
            app.Run("tap My Policy", "tap Billing", "tap Make a Payment", "tap Payment Type");
            Assert.Contains("Picker \"Payment Type\"", app.Screen);
            // Text entries are chosen by their label and pickers are answered with a value; the
            // card payment needs holder, number, month, year and ZIP.
            app.Run("answer Credit/Debit Card", "type Full Jordan Rivera", "type Card 4111111111111111",
                "tap Expiration Month", "answer 12", "tap Expiration Year", "answer 2030", "type ZIP 60610");
            var screen = app.Run("tap Make Payment");

            Assert.IsType<ConfirmationPage>(TopPage(app));
            Assert.Contains("$154.00", screen);
            // The server log must show the completed card payment and no line mentioning a token.
            Assert.Contains(app.Server.State.Log, l => l.Contains("CC Payment Completed."));
            Assert.DoesNotContain(app.Server.State.Log, l => l.Contains("Token"));
            screen = app.Run("tap OK");
            Assert.Contains("PolicyCarouselPage", screen);
            // Paying the amount due takes the maximum from 308.00 down to 154.00 (308.00 − 154.00)
            // and the due amount to 0.00, and the history gains a row with today's date.
            Assert.Contains("Current Amount Due / $0.00 / Maximum Payment Amount / $154.00", Lines(screen));
            Assert.Contains("Item: $154.00 | " + DateTime.Today.ToString("MM-dd-yyyy"), screen);
        }

        [Fact]
        public void BankAccountPaymentFromHomeIsConfirmedWithItsReceiptAndReturnsPastTheForm()
        {
            using var app = new TestApp();
            app.SignIn();
            // Maximum Payment Amount pays the whole balance; the numbered types address entries 6
            // to 11 by index: holder, routing, confirm routing, account, confirm account.
            app.Run("tap Make Payment", "tap Payment Type", "answer Checking/Savings Account", "tap Maximum Payment Amount",
                "type 6 Jordan Rivera", "type 8 071000013", "type 9 071000013", "type 10 123456789", "type 11 123456789");
            var screen = app.Run("tap Make Payment");

            Assert.IsType<ConfirmationPage>(TopPage(app));
            // The confirmation repeats the full 308.00 and today's date in MMM d, yyyy form.
            Assert.Contains("Payment Amount / $308.00 / Payment Date / " + DateTime.Now.ToString("MMM d, yyyy"), Lines(screen));
            app.Run("tap receipt");
            Assert.EndsWith("Payment Receipt.pdf", Launcher.LastRequest.File.FullPath);
            screen = app.Run("tap OK");
            Assert.Contains("MasterPage", screen);
            Assert.Contains("Your policy is paid in full.", screen);
            // After OK only one page is left on the stack, so the form pages were removed too, not
            // just the confirmation.
            Assert.Equal(1, app.OnUi(() => Application.Current.MainPage.Navigation.NavigationStack.Count));
        }

        [Fact]
        public void AnAmountAboveTheMaximumIsRefusedWithTheAlert()
        {
            using var app = new TestApp();
            app.SignIn();
            // 999 is above the maximum, so submit must stop with the alert and the server log must
            // hold no completed payment.
            app.Run("tap Make Payment", "tap Other Amount", "type 4 999", "type Full Jordan Rivera", "type Card 4111111111111111",
                "tap Expiration Month", "answer 01", "tap Expiration Year", "answer 2030", "type ZIP 60610");
            app.Run("tap Make Payment");

            var alert = Assert.Single(app.Host.Alerts);
            Assert.Equal("The payment cannot exceed the maximum payment amount.", alert.Message);
            Assert.DoesNotContain(app.Server.State.Log, l => l.Contains("Payment Completed."));
        }

        /// <summary>
        /// Accepted text has digits, then an optional point and at most two decimals: 12.345 has
        /// three decimals, .5 lacks a leading digit and 12a has a letter, so each is cleared and
        /// FinalPayment stays 0.
        /// </summary>
        [Theory]
        [InlineData("12.5", true)]
        [InlineData("12.345", false)]
        [InlineData(".5", false)]
        [InlineData("12a", false)]
        public void OtherAmountKeepsOnlyAcceptedText(string typed, bool kept)
        {
            using var app = new TestApp();
            app.SignIn();
            var (text, final) = app.OnUi(() =>
            {
                // Initializers run in order, so Other is selected before OtherAmount is set and
                // the amount flows into FinalPayment.
                var vm = new PaymentVM { SelectedRadioButton = Enums.PaymentAmount.Other, OtherAmount = typed };
                return (vm.OtherAmount, vm.FinalPayment);
            });
            Assert.Equal(kept ? typed : "", text);
            Assert.Equal(kept ? Tools.ToDecimal(typed) : 0m, final);
        }

        /// <summary>
        /// Card rows need a sixteen-digit number (eleven fails), a five-digit ZIP and a month; bank
        /// rows ignore ZIP and month but need the routing confirmation, and "no confirm" marks
        /// leaving it empty.
        /// </summary>
        [Theory]
        [InlineData(true, "4111111111111111", "60610", "12", true)]
        [InlineData(true, "41111111111", "60610", "12", false)]
        [InlineData(true, "4111111111111111", "6061", "12", false)]
        [InlineData(true, "4111111111111111", "60610", null, false)]
        [InlineData(false, "123456789", "", null, true)]
        [InlineData(false, "123456789", "", "no confirm", false)]
        public void SubmitIsEnabledOnlyWithTheFieldsOfThePaymentType(bool card, string number, string zip, string month, bool enabled)
        {
            using var app = new TestApp();
            app.SignIn();
            Assert.Equal(enabled, app.OnUi(() =>
            {
                var vm = new PaymentVM();
                if (!card)
                    vm.SelectedPaymentType = vm.PaymentTypes[1];
                vm.Card_AccountHolderName = "Jordan Rivera";
                vm.Card_AccountNumber = number;
                vm.BillingZipCode = zip;
                vm.SelectedExpirationMonth = card ? month : null;
                vm.SelectedExpirationYear = "2030";
                vm.RoutingNumber = "071000013";
                vm.ConfirmRoutingNumber = month == "no confirm" ? "" : "071000013";
                vm.ConfirmAccountNumber = number;
                return vm.EnableSubmitButton;
            }));
        }

        /// <summary>
        /// Bank payments only: 100 is below the due amount and gives the minimum alert; the other
        /// rows break the routing confirmation, the account confirmation or both, and the alert
        /// names which.
        /// </summary>
        [Theory]
        [InlineData("100", "071000013", "123456789", "The payment must be at least $154.00.")]
        [InlineData("", "071000014", "123456780", "The routing numbers and the account numbers do not match.")]
        [InlineData("", "071000014", "123456789", "The routing numbers do not match.")]
        [InlineData("", "071000013", "123456780", "The account numbers do not match.")]
        public void PaymentIsRefusedWithTheCodesAlert(string other, string confirmRouting, string confirmAccount, string message)
        {
            using var app = new TestApp();
            app.SignIn();
            app.OnUi(() =>
            {
                var vm = new PaymentVM();
                vm.SelectedPaymentType = vm.PaymentTypes[1];
                if (other != "")
                    vm.SelectedRadioButton = Enums.PaymentAmount.Other;
                vm.OtherAmount = other;
                vm.Card_AccountHolderName = "Jordan Rivera";
                vm.RoutingNumber = "071000013";
                vm.ConfirmRoutingNumber = confirmRouting;
                vm.Card_AccountNumber = "123456789";
                vm.ConfirmAccountNumber = confirmAccount;
                // The task is returned unawaited; the alert appears only once app.Run drives the
                // UI.
                return vm.StringActionAsync("MAKE_PAYMENT_NOW");
            });
            // Lets the queued alert show before it is asserted.
            app.Run("show");
            Assert.Equal(message, Assert.Single(app.Host.Alerts).Message);
            Assert.DoesNotContain(app.Server.State.Log, l => l.Contains("Payment Completed."));
        }

        /// <summary>
        /// Assumes MainPage is a NavigationPage, as after sign-in.
        /// </summary>
        private static Page TopPage(TestApp app) =>
            app.OnUi(() => ((NavigationPage)Application.Current.MainPage).CurrentPage);

        /// <summary>The screen's plain text lines joined with " / ", to read a label next to its value.</summary>
        private static string Lines(string screen) =>
            string.Join(" / ", screen.Split('\n').Select(l => l.Trim()));
    }
}
