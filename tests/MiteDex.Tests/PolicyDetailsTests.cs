/*
 * Tests the policy screens end to end (My Policy tab, agent page, ID cards, declarations) and,
 * directly, the Tools rules that choose document form ids and the ObjectConverter behind the
 * picker cells. End-to-end tests read what the app last handed to Map, PhoneDialer, Clipboard and
 * Launcher through their static last-value properties; Forget clears those first where a null
 * check must mean "not yet called", and OpenedPdf checks the last launched file. The direct tests
 * swap AppValues.Instance.PolicyDetails through WithPolicy, which clears the Tools static caches
 * before and after so one policy's cached ids never carry into another check.
 */
using System.Text;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Helper.Converters;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Models.InsuredPortal;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using PEnum = MiteDex.Models.InsuredPortal.Enum;

namespace MiteDex.Tests
{
    /// <summary>
    /// Same collection as the other app tests, so xUnit runs them one at a time over the shared
    /// AppValues and Tools state.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PolicyDetailsTests
    {
        #region Jobs through the app

        [Fact]
        public void DetailsTabGroupsDriversThenVehiclesAndOpensTheTappedVehicle()
        {
            using var app = new TestApp();
            app.SignIn();
            var tab = app.Run("tap My Policy");
            // Checks order on the tab: Drivers heading, then the driver, then Vehicles heading,
            // then the vehicle; the tab text is the failure message.
            Assert.True(tab.IndexOf("Drivers") < tab.IndexOf("Casey Rivera") && tab.IndexOf("Casey Rivera") < tab.IndexOf("Vehicles")
                && tab.IndexOf("Vehicles") < tab.IndexOf("2016 Ford F-150"), tab);

            // Tapping the vehicle row opens its info page with VIN and coverage limits, and a
            // coverage the vehicle lacks is left out.
            var info = app.Run("tap 2016 Ford F-150");
            Assert.Contains("Vehicle_Driver_InfoPage", info);
            Assert.Contains("1FTEW1EF5GFA12345", info);
            Assert.Contains("$1,000/$1,000", info);
            Assert.Contains("$25,000/$50,000", info);
            Assert.DoesNotContain("Personal Injury Protection", info);
        }

        [Fact]
        public void AgentPageFromNotificationsOpensMapsDialsAfterConfirmingAndCopies()
        {
            using var app = new TestApp();
            // The dialer, map and clipboard values persist between tests, so they are cleared
            // before the Null check further down.
            Forget();
            app.SignIn();
            var page = app.Run("tap menuButton", "tap Settings", "tap notifications", "tap My Agent");
            Assert.Contains("AgentPage", page);
            Assert.Contains("233 S Wacker Dr, Suite 4100, Chicago, IL 60606", page);
            Assert.Contains("agent@lakeshore-agency.test", page);

            app.Run("tap View in Maps");
            Assert.Equal("Lakeshore Insurance Agency", Map.LastOptions.Name);
            Assert.Equal("Chicago", Map.LastPlacemark.Locality);

            app.Run("tap Call My Agent Now");
            // Tapping call only asks first; the number reaches the dialer after the Yes answer.
            Assert.Null(PhoneDialer.LastNumber);
            app.Run("answer Yes");
            Assert.Equal("(312) 555-0142", PhoneDialer.LastNumber);

            // Row 4 is the agent's e-mail row, and tapping it copies the address.
            app.Run("tap 4");
            Assert.Equal("agent@lakeshore-agency.test", Clipboard.Text);
        }

        [Fact]
        public void IdCardByVehicleSwitchesTermAndOpensItsPdfAndACancelledPolicyOnlyAlerts()
        {
            using var app = new TestApp();
            app.SignIn();
            app.Run("tap ID Cards");
            // ID Cards first asks which vehicle, answered here with the vehicle's name.
            var card = app.Run("answer 2019 Honda Civic");
            Assert.Contains("IDCardPage", card);
            Assert.Contains("09-01-2026", card);

            // Tapping the other term switches the card; carriage returns are removed so the match
            // holds for either line ending.
            Assert.Contains("Effective\n  03/01/2026", app.Run("tap Effective 03/01/2026 - 09/01/2026").Replace("\r", ""));
            app.Run("tap Tap here to open your ID card.");
            // The PDF is named after the document title with the slashes in the dates replaced by
            // underscores.
            var pdf = OpenedPdf("Identification Card 2019 Honda Civic Effective 03_01_2026 - 09_01_2026.pdf");
            Assert.Contains("VIN: 2HGFC2F59KH512345", pdf);

            // Policy 6100100003 is cancelled, so ID Cards only shows the inactive alert.
            app.Run("back", "tap menuButton", "tap Other Policies", "tap 6100100003", "tap ID Cards");
            Assert.Equal("This policy is inactive.", app.Host.Alerts.Last().Message);
        }

        [Fact]
        public void DeclarationsOpenTheOnlyOneOrTheOnePickedByTitle()
        {
            using var app = new TestApp();
            app.SignIn();
            app.Run("tap My Policy", "tap Policy Declarations");
            // The first policy has a single declarations page, so it opens without asking.
            Assert.Contains("Policy number: 6100100001", OpenedPdf("Declarations Page Effective 09_01_2026.pdf"));

            // Adding policy 6100100002 by number and zip code brings a policy with two declaration
            // pages, so the app offers their titles plus Cancel.
            app.Run("back", "tap menuButton", "tap Other Policies", "tap Add Policy", "type 1 6100100002", "type 2 80202", "tap Add",
                "answer OK", "tap 6100100002", "tap My Policy", "tap Policy Declarations");
            Assert.Equal(new[] { "Effective 11/15/2026", "Effective 12/01/2026", "Cancel" }, app.Host.Alerts.Last().Buttons);
            app.Run("answer Effective 12/01/2026");
            Assert.Contains("Policy number: 6100100002", OpenedPdf("Amended Declarations Page Effective 12_01_2026.pdf"));
        }

        #endregion

        #region Document-id rules

        [Fact]
        public void DeclarationFormIdsNeedDocumentsTakeDeclarationTitlesOrFormNumbersAndStayCachedUntilCleared()
        {
            // No loaded policy, or a policy without documents, gives false.
            WithPolicy(null, () => Assert.False(Tools.GetDeclarationFormIds(out _)));
            WithPolicy(Policy("Standard"), () => Assert.False(Tools.GetDeclarationFormIds(out _)));
            // Of these six documents, ids 1 to 4 are accepted and the receipt and the cancellation
            // notice are not, which pins the title and form-number rule in Tools.
            WithPolicy(Policy("Standard", (1, "Declarations Page Effective 09/01/2026", "X-1"), (2, "Amended page", "MDX-IL-003"),
                (3, "Renewal page", "MDX-CO-100"), (4, "Notice page", "MDX-IL-200"), (5, "Payment Receipt", "RCPT-5"), (6, "Notice of Cancellation", "MDX-IL-310")), () =>
            {
                Assert.True(Tools.GetDeclarationFormIds(out var ids));
                Assert.Equal(new[] { 1, 2, 3, 4 }, ids.Keys);
                // Loading another policy does not change the ids while the cache holds; only
                // ClearStaticFields makes the next call read the new policy and return 7.
                AppValues.Instance.PolicyDetails = Policy("Standard", (7, "Declarations Page Effective 01/01/2027", "X-7"));
                Tools.GetDeclarationFormIds(out ids);
                Assert.Equal(new[] { 1, 2, 3, 4 }, ids.Keys);
                Tools.ClearStaticFields();
                Tools.GetDeclarationFormIds(out ids);
                Assert.Equal(new[] { 7 }, ids.Keys);
            });
        }

        [Fact]
        public void IdCardFormIdsAreOneCardPerVehicleMatchedByNameOrOneCardForANonOwnerPolicy()
        {
            // Documents 1 and 2 are two terms of the Honda card with the same form number; 3
            // repeats 1's title under a different form number; 4 is a non-owner card.
            var docs = new[]
            {
                (1, "Identification Card 2019 Honda Civic Effective 09/01/2026 - 03/01/2027", "MDX-IL-004"),
                (2, "Identification Card 2019 Honda Civic Effective 03/01/2026 - 09/01/2026", "MDX-IL-004"),
                (3, "Identification Card 2019 Honda Civic Effective 09/01/2026 - 03/01/2027", "MDX-IL-004A"),
                (4, "Identification Card Non-Owner Effective 09/01/2026 - 03/01/2027", "MDX-IL-005"),
            };
            WithPolicy(null, () => Assert.False(Tools.GetIdCardFormIds(out _)));
            WithPolicy(Policy("Standard"), () => Assert.False(Tools.GetIdCardFormIds(out _)));
            WithPolicy(Policy("Standard", docs), () =>
            {
                Assert.True(Tools.GetIdCardFormIds(out var cards));
                // One card per vehicle in the policy's vehicle order, including the Ford that has
                // no card documents and so an empty FormIds.
                Assert.Equal(new[] { "2019 Honda Civic", "2016 Ford F-150" }, cards.Select(c => c.Vehicle.DisplayName));
                // The Honda card takes 1 and 2 only: 3 has the other form number and 4 names no
                // vehicle.
                Assert.Equal(new[] { 1, 2 }, cards[0].FormIds.Keys);
                Assert.Empty(cards[1].FormIds);
            });
            // For a non-owner policy there is one card with no vehicle, taking 1, 2 and 4 but
            // neither 3 nor the declarations page 5.
            WithPolicy(Policy("NonOwner", docs.Append((5, "Declarations Page", "MDX-IL-003")).ToArray()), () =>
            {
                Assert.True(Tools.GetIdCardFormIds(out var cards));
                Assert.Null(Assert.Single(cards).Vehicle);
                Assert.Equal(new[] { 1, 2, 4 }, cards[0].FormIds.Keys);
            });
        }

        [Theory]
        [InlineData("Cancelled", "Standard", 2, "Alert")]
        [InlineData("Active", "Non-Owner", 2, "IDCardPage")]
        [InlineData("Active", "Standard", 2, "Picker")]
        [InlineData("Active", "Standard", 1, "PolicyDeclaration")]
        [InlineData(null, "Standard", 2, "ICError")]
        public void PickerCellsAlertForAnInactivePolicyOpenANonOwnerCardDirectlyAndPickOnlyAmongSeveral(string status, string type, int items, string expected)
        {
            // A null status stands for no loaded policy at all, which the converter answers with
            // ICError.
            var policy = status == null ? null : Policy(type);
            if (policy != null)
                policy.PolicyInstance.PolicyStatus = new PEnum { Label = status };
            WithPolicy(policy, () =>
            {
                var picker = new Picker { ItemsSource = Enumerable.Range(1, items).Select(i => $"Effective {i}").ToList() };
                // The policy type is the converter's value and the picker its parameter; a
                // returned Picker means the user must choose, a NavPages result is compared by
                // name, anything else as is.
                var result = new ObjectConverter().Convert(type, typeof(object), picker, null);
                Assert.Equal(expected, result is Picker ? "Picker" : result is NavPages page ? page.ToString() : result);
            });
        }

        #endregion

        #region Helpers

        /// <summary>A policy of the given type with the seed's two vehicles and the given documents (id, title, form number).</summary>
        private static PolicyDetails Policy(string type, params (int Id, string Title, string Form)[] docs) => new PolicyDetails
        {
            PolicyInstance = new PolicyInstance
            {
                PolicyStatus = new PEnum { Label = "Active" },
                PolicyType = new PEnum { Label = type == "NonOwner" ? "Non-Owner" : type, Name = type },
                Vehicles = new List<Vehicle> { Car(2019, "Honda", "Civic"), Car(2016, "Ford", "F-150") },
                Documents = docs.Select(d => new Document
                {
                    FormId = d.Id, Description = d.Title, PolicyFormNumber = d.Form,
                    FormCategoryTypeId = d.Title.StartsWith("Identification") ? 6 : 1
                }).ToList(),
            }
        };

        /// <summary>
        /// Only year, make and model are set; the card test shows these become the display name
        /// such as "2019 Honda Civic".
        /// </summary>
        private static Vehicle Car(int year, string make, string model) =>
            new Vehicle { Year = year, Make = new VMetalData { Description = make }, Model = new VMetalData { Description = model } };

        /// <summary>Runs <paramref name="check"/> with the policy as the app's loaded one and empty document caches.</summary>
        private static void WithPolicy(PolicyDetails policy, Action check)
        {
            // The loaded policy is saved and restored, and caches cleared both before and after,
            // so a failed check leaves nothing behind.
            var saved = AppValues.Instance.PolicyDetails;
            Tools.ClearStaticFields();
            AppValues.Instance.PolicyDetails = policy;
            try { check(); }
            finally
            {
                AppValues.Instance.PolicyDetails = saved;
                Tools.ClearStaticFields();
            }
        }

        /// <summary>The PDF the app last opened: its name, its first bytes, and its text.</summary>
        private static string OpenedPdf(string name)
        {
            // Launcher.LastRequest holds the file the app last asked to open; it must sit in
            // MyDocuments under the expected name.
            var path = Launcher.LastRequest.File.FullPath;
            Assert.Equal(name, Path.GetFileName(path));
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Path.GetDirectoryName(path));
            // Latin1 maps every byte to one character, so the binary PDF decodes without errors
            // and its text can be searched; "%PDF-" confirms the file header.
            var text = Encoding.Latin1.GetString(File.ReadAllBytes(path));
            Assert.StartsWith("%PDF-", text);
            return text;
        }

        /// <summary>Clears what the dialer, map and clipboard stand-ins last received.</summary>
        private static void Forget()
        {
            // Each pair names a static property that is set to null through reflection.
            foreach (var (type, name) in new[] { (typeof(PhoneDialer), "LastNumber"), (typeof(Map), "LastPlacemark"), (typeof(Map), "LastOptions"), (typeof(Clipboard), "Text") })
                type.GetProperty(name).SetValue(null, null);
        }

        #endregion
    }
}
