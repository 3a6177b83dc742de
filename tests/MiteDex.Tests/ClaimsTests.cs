/*
 * Covers claim reporting through TestApp: each policy's claims history, the new-claim form and its
 * sections, witnesses, photos, submission with its confirmation, and the claim PDF, plus the
 * checks run before submit. Helpers start a signed-in app on the claim form, find its NewClaimVM
 * in the navigation stack even while detail pages are on top, and fill the minimum fields directly
 * on the view model. Field rules are checked through submit alerts, which SubmitAlert reads and
 * dismisses one at a time, and through HasValidFields on the detail view models.
 */
using System.Text;
using MiteDex.ViewModels.TabClaims;
using MiteDex.ViewModels.UserControls.Claims;
using MiteDex.Views.Misc;
using Xamarin.Forms;
using Xunit;

namespace MiteDex.Tests
{
    /// <summary>Claims: the history, a new claim with its sections, people, vehicles and photos, submit and the claim PDF.</summary>
    [Collection(AppCollection.Name)]
    public class ClaimsTests
    {
        #region Jobs
        [Fact]
        public void ClaimsTabShowsTheHistoryOrTheEmptyRow()
        {
            using var app = new TestApp();
            app.SignIn();
            var screen = app.Run("tap My Policy", "tap Claims");
            // The first policy has a closed claim; the other policy, chosen from the menu, has
            // none and shows the empty row.
            Assert.Contains("CLM-2025-00417 | Status | : | Closed", screen);
            screen = app.Run("back", "tap menuButton", "tap Other Policies", "tap 6100100003", "tap My Policy", "tap Claims");
            Assert.DoesNotContain("CLM-2025-00417", screen);
            Assert.Contains("None", screen);
        }

        [Fact]
        public void NewClaimFromHomeShowsEverySectionAndBuildsTheLocation()
        {
            using var app = StartClaim();
            // Opening the four sections must show their fields, including the vehicle warning,
            // since no vehicle has been given yet.
            var screen = app.Run("tap Date and Time", "tap Location", "tap Your Vehicle", "tap Police Report");
            foreach (var text in new[] { "Incident Date", "Incident Time", "Street", "The vehicle information is required.", "Department Name", "Police Report Photos" })
                Assert.Contains(text, screen);
            // The picker at index 2 and entries 5 and 6 are set, then the state comes from the
            // combobox answer; the headers then summarise as street, city, state.
            screen = app.Run("pick 2 2026-12-10", "type 5 100 Main St", "type 6 Chicago", "tap combobox", "answer Illinois");
            // The report-number entry's index depends on which sections are open, so it is read
            // from the current screen.
            screen = app.Run($"type {Index(screen, "Entry Report Number")} RPT-1");
            Assert.Contains("Date and Time | 12/10/2026", screen);
            Assert.Contains("Location | 100 Main St, Chicago, Illinois", screen);
            Assert.Contains("Police Report | RPT-1", screen);
        }

        [Fact]
        public void PersonIsAddedWithItsAddressEditedAndDeleted()
        {
            using var app = StartClaim();
            // Entries 1 and 2 of the add form are the name and the street.
            app.Run("tap Witnesses", "tap Add Witness", "type 1 Chris Park", "type 2 5 Elm St", "tap Add");
            var witness = (WitnessVM)Claim(app).Witnesses.Single();
            Assert.Equal(("Chris Park", "5 Elm St"), (witness.FullName, witness.Street));
            // The row is tapped by its name; editing changes the same WitnessVM instance the list
            // holds.
            var screen = app.Run("tap Chris Park", "type 1 Chris P Park", "tap Save");
            Assert.Contains("Chris P Park", screen);
            Assert.Equal("Chris P Park", witness.FullName);
            screen = app.Run("tap Chris P Park", "tap Delete");
            Assert.Contains("Currently no witness has been added.", screen);
            Assert.Empty(Claim(app).Witnesses);
        }

        [Fact]
        public void PhotosAreTakenPickedShownAndDeleted()
        {
            // Photos for the accident section are added from camera and library, shown, and
            // deleted one by one.
            using var app = StartClaim();
            app.Run("tap Accident Photos");
            var onMainThread = new List<bool>();
            // Records, for each change to the photo list, whether it ran on the main thread; both
            // additions must.
            app.OnUi(() =>
            {
                ((ListVM)((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext).ItemsSource.CollectionChanged += (s, e) => onMainThread.Add(Xamarin.Essentials.MainThread.IsMainThread);
                return true;
            });
            var screen = app.Run("tap Take a Picture", "answer " + Photo("front.png"), "tap Open Photo Library", "answer " + Photo("rear.png"));
            Assert.Equal(new[] { true, true }, onMainThread);
            Assert.Contains("Image: " + Photo("front.png"), screen);
            Assert.Contains("Image: " + Photo("rear.png"), screen);
            // Photos are tapped by screen index; after the first is deleted the second tap clears
            // the other, leaving the empty message.
            screen = app.Run("tap 3", "tap Delete");
            Assert.DoesNotContain("front.png", screen);
            screen = app.Run("tap 4");
            Assert.Contains("Currently no photo has been added.", screen);
            Assert.Empty(Claim(app).Photos);
        }

        [Fact]
        public void SubmittedClaimIsConfirmedAndListedAfterThePolicyReloads()
        {
            using var app = StartClaim();
            FillRequired(app);
            var screen = app.Run("tap Submit");
            // Submit replaces the form with a confirmation page that repeats the location and the
            // vehicle.
            Assert.IsType<ConfirmationPage>(app.OnUi(() => ((NavigationPage)Application.Current.MainPage).CurrentPage));
            Assert.Contains("100 Main St, Chicago, Illinois", screen);
            Assert.Contains("Honda Civic 2019", screen);
            // Switching to the other policy and back reloads the first one, after which the new
            // claim shows with a generated number and status Submitted.
            app.Run("tap OK", "tap menuButton", "tap Other Policies", "tap 6100100003", "tap menuButton", "tap Other Policies", "tap 6100100001");
            Assert.Matches(@"CLM-\d{4}-\d{5} \| Status \| : \| Submitted", app.Run("tap My Policy", "tap Claims"));
        }

        [Fact]
        public void ClaimDocumentHoldsWhatWasEntered()
        {
            using var app = StartClaim();
            FillRequired(app);
            // A licence photo added and cancelled with its driver is removed from the server.
            app.Run("tap Your Vehicle", "tap 6", "tap Driver's License", "tap Take a Picture", "answer " + Photo("licence.png"), "back", "tap Cancel");
            app.Run("tap Accident Photos", "tap Take a Picture", "answer " + Photo("front.png"), "back");
            app.Run("tap Witnesses", "tap Add Witness", "type 1 Chris Park", "type 5 60202", "tap Add", "back");
            // The document goes to the folder named by XDG_DOCUMENTS_DIR; deleting it first means
            // the read below sees only the new file.
            var file = Path.Combine(Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR"), "Claim.pdf");
            File.Delete(file);
            app.Run("tap Submit", "tap open your claim document");
            // Latin1 maps every byte to one character, so the plain text inside the PDF can be
            // searched.
            var pdf = Encoding.Latin1.GetString(File.ReadAllBytes(file));
            foreach (var text in new[] { "Accident address: 100 Main St, Chicago, Illinois", "DescriptionOfEvent: Rear-ended", "Make: Honda", "FullName: Chris Park", "ZipCode: 60202", "Photos: 1", "front.png" })
                Assert.Contains(text, pdf);
            // The photo cancelled with its driver must not appear in the document.
            Assert.DoesNotContain("licence.png", pdf);
        }
        #endregion

        #region Field rules
        [Fact]
        public void SubmitNamesTheFirstMissingClaimField()
        {
            using var app = StartClaim();
            // Fetched once; each later change to its properties alters what the next submit
            // checks.
            var vm = Claim(app);
            // Alerts follow a fixed order: location, description, vehicle, then the police pair;
            // each step below fixes one field and breaks the next.
            Assert.Equal("Please enter the location.", SubmitAlert(app));
            FillRequired(app);
            app.OnUi(() => { vm.State = null; return true; });
            Assert.Equal("Please enter the location.", SubmitAlert(app));
            // A description made only of a space counts as missing.
            app.OnUi(() => { vm.State = "Illinois"; vm.Description = " "; return true; });
            Assert.Equal("Please enter a description.", SubmitAlert(app));
            // Clearing make, model and year removes the vehicle; restoring only Make is enough to
            // pass that check later.
            app.OnUi(() => { vm.Description = "Hit"; vm.InsuredVehicle.VehicleInfo.Make = vm.InsuredVehicle.VehicleInfo.Model = vm.InsuredVehicle.VehicleInfo.Year = ""; return true; });
            Assert.Equal("Please add your vehicle for this claim.", SubmitAlert(app));
            // Either police field alone is incomplete: a department without a number asks for the
            // number, and the reverse asks for the department.
            app.OnUi(() => { vm.InsuredVehicle.VehicleInfo.Make = "Honda"; vm.PoliceDeparment = "Chicago PD"; return true; });
            Assert.Equal("Please enter the police report number.", SubmitAlert(app));
            app.OnUi(() => { vm.PoliceDeparment = ""; vm.PoliceReportNumber = "RPT-1"; return true; });
            Assert.Equal("Please enter the police department name.", SubmitAlert(app));
        }

        /// <summary>
        /// A four-digit year passes and "3" fails, a blank name fails, and an empty
        /// VehicleDriverPassengerVM fails; a null alert means the fields are valid and no alert
        /// appeared.
        /// </summary>
        [Theory]
        [InlineData("Vehicle", "2015", null)]
        [InlineData("Vehicle", "3", "Please enter a valid year.")]
        [InlineData("Person", " ", "Please enter the full name.")]
        [InlineData("OtherVehicle", "", "Please add the vehicle and driver information.")]
        public void DetailFieldRules(string kind, string value, string alert)
        {
            using var app = new TestApp();
            var valid = app.OnUi(() => kind switch
            {
                "Vehicle" => new VehicleVM { Make = "Honda", Model = "Civic", Year = value }.HasValidFields(),
                "Person" => new WitnessVM { FullName = value }.HasValidFields(),
                _ => new VehicleDriverPassengerVM().HasValidFields()
            });
            // Lets any alert raised by HasValidFields show before it is read.
            app.Run("show");
            Assert.Equal(alert == null, valid);
            Assert.Equal(alert, app.Host.Alerts.SingleOrDefault()?.Message);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// The caller owns the returned app and must dispose it.
        /// </summary>
        private static TestApp StartClaim()
        {
            var app = new TestApp();
            app.SignIn();
            app.Run("tap Report Claim");
            return app;
        }

        /// <summary>
        /// Picks the last stack page bound to NewClaimVM, so the form is found even while a detail
        /// page sits above it.
        /// </summary>
        private static NewClaimVM Claim(TestApp app) =>
            app.OnUi(() => (NewClaimVM)((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack.Last(p => p.BindingContext is NewClaimVM).BindingContext);

        /// <summary>Location, description and the insured vehicle: what a claim needs to be sent.</summary>
        private static void FillRequired(TestApp app)
        {
            var vm = Claim(app);
            app.OnUi(() =>
            {
                (vm.Street, vm.City, vm.State, vm.Description) = ("100 Main St", "Chicago", "Illinois", "Rear-ended at a red light");
                (vm.InsuredVehicle.VehicleInfo.Make, vm.InsuredVehicle.VehicleInfo.Model, vm.InsuredVehicle.VehicleInfo.Year) = ("Honda", "Civic", "2019");
                return true;
            });
        }

        /// <summary>
        /// Reads only the first alert and answers OK so the next submit starts with none open;
        /// returns null when submit raised no alert.
        /// </summary>
        private static string SubmitAlert(TestApp app)
        {
            app.Run("tap Submit");
            var alert = app.Host.Alerts.FirstOrDefault()?.Message;
            app.Run("answer OK");
            return alert;
        }

        /// <summary>
        /// Screen items read "[n] text"; this returns n for the first item whose text begins with
        /// the label, and throws if none matches.
        /// </summary>
        private static int Index(string screen, string item) =>
            int.Parse(System.Text.RegularExpressions.Regex.Match(screen, @"\[(\d+)\] " + item).Groups[1].Value);

        /// <summary>A real one-pixel PNG file the camera or library stand-in hands back.</summary>
        private static string Photo(string name)
        {
            // Written only on the first call and reused after.
            var path = Path.Combine(TestApp.DataFolder, name);
            if (!File.Exists(path))
                File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            return path;
        }
        #endregion
    }
}
