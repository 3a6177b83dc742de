using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;


using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.Models.Claims;
using MiteDex.Models.InsuredPortal.Claims;
using MiteDex.Services;
using MiteDex.ViewModels.UserControls.Claims;
using MiteDex.Views.Misc;
using MiteDex.Views.TabClaims;

namespace MiteDex.ViewModels.TabClaims
{
    /// <summary>
    /// View model for the new accident claim form; it collects the form fields, opens the list
    /// pages for photos, injuries, vehicles and witnesses, and submits the preliminary report.
    /// </summary>
    public class NewClaimVM : FormVM
    {
        #region Class Properties

        /// <summary>
        /// String constants for the clarity of different action types.
        /// Used by binding to this view model.
        /// </summary>
        public const string GENERAL_PHOTO_LIST = "Accident Photos";
        /// <summary>
        /// These titles are passed to the list page as its title and compared in GenericAction, so
        /// they decide which lists count as photo lists.
        /// </summary>
        public const string INJURY_LIST = "Other Injured Parties";
        public const string OTHER_VEHICLE_LIST = "Other Vehicles";
        public const string POLICE_REPORT_PHOTO_LIST = "Police Report Photos";
        public const string WITNESS_LIST = "Witnesses";

        // List of added pictures. Used when Pictures cannot be deleted on the service.
        internal static readonly List<Picture> addedClaimPhotos = new List<Picture>();

        /// <summary>
        /// Static and replaced by every new NewClaimVM, so only the most recently created claim
        /// form has a matching number; photo uploads also read it from ListVM.
        /// </summary>
        internal static Guid claimReportNumber = Guid.Empty;

        #endregion

        #region Private Fields

        // Logger for this class.
        private static readonly ILog _Log = LoggerService.GetLog(nameof(NewClaimVM));

        // Calculated Geolocation
        private Location _geoLocation;

        /// <summary>
        /// Single Content Pages
        /// </summary>

        // Page shown after the claim has been submitted.
        private ConfirmationPage _confirmationPage;

        // Page showing the lists of claim items.
        private readonly ListPage _otherListPage;

        /// <summary>
        /// Page View Models
        /// </summary>

        // Page view model containing all single content pages for lists of claims.
        private readonly ListVM _otherListVM;

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// The place of the accident, where the insured's vehicle is nominated
        /// </summary>
        public string City
        {
            // City, Street and State all rebuild Location when they change, so Location stays in
            // step with the three address parts.
            get => Get<string>("");
            set
            {
                if (Set(value))
                {
                    SetLocation();
                }
            }
        }

        /// <summary>
        /// The current navigation object
        /// </summary>
        public INavigation CurrentNavigation { get; internal set; }

        /// <summary>
        /// Shows the date and the time in a readable format
        /// </summary>
        public string DateAndTime => $"{SelectedDate:MM/dd/yyyy} {(DateTime.Today + SelectedTime):hh:mm tt}";

        /// <summary>
        /// Describes the event briefly
        /// </summary>
        public string Description
        {
            get => Get<string>("");
            set => Set(value);
        }

        /// <summary>
        /// The nominated vehicle, driver and passenger of the insured
        /// </summary>
        public VehicleDriverPassengerVM InsuredVehicle
        {
            // Returns a new vehicle when none is set, and the constructor flags that default as
            // the insured vehicle.
            get => Get(new VehicleDriverPassengerVM());
            set => Set(value);
        }

        /// <summary>
        /// List of injuries of the nominated vehicle
        /// </summary>
        public ObservableCollection<IClaimItem> Injuries { get; set; } = new ObservableCollection<IClaimItem>();

        /// <summary>
        /// Location, of the place where the accident took place
        /// </summary>
        public string Location
        {
            get => Get<string>("");
            set => Set(value);
        }

        /// <summary>
        /// List of other vehicles concerned
        /// </summary>
        public ObservableCollection<IClaimItem> OtherVehicles { get; set; }
            = new ObservableCollection<IClaimItem>();

        /// <summary>
        /// The police department name which are based the accident area
        /// </summary>
        public string PoliceDeparment
        {
            get => Get<string>("");
            set
            {
                if (Set(value))
                {
                    // Update PoliceOnScene indicator
                    Notify(nameof(PoliceOnScene));
                }
            }
        }

        /// <summary>
        /// Indicates if the police department or the police report number is set
        /// </summary>
        public bool PoliceOnScene => !String.IsNullOrEmpty(PoliceReportNumber) || !String.IsNullOrEmpty(PoliceDeparment);

        /// <summary>
        /// A list of pictures displaying the accident
        /// </summary>
        public ObservableCollection<IClaimItem> Photos { get; set; } = new ObservableCollection<IClaimItem>();

        /// <summary>
        /// The police report number of the accident
        /// </summary>
        public string PoliceReportNumber
        {
            get => Get<string>("");
            set
            {
                if (Set(value))
                {
                    // Update PoliceOnScene indicator
                    Notify(nameof(PoliceOnScene));
                }
            }
        }

        /// <summary>
        /// A list of pictures from the police report
        /// </summary>
        public ObservableCollection<IClaimItem> PoliceReportPhotos { get; set; } = new ObservableCollection<IClaimItem>();

        /// <summary>
        /// Selected date of the accident
        /// </summary>
        public DateTime SelectedDate
        {
            // Date defaults to today and time to the current time of day, so an untouched form
            // submits "now".
            get => Get<DateTime>(DateTime.Today);
            set
            {
                if (Set(value))
                {
                    // Update the date and time field
                    Notify(nameof(DateAndTime));
                }
            }
        }

        /// <summary>
        /// The selected photo
        /// </summary>
        public Picture SelectedPhoto
        {
            get => Get<Picture>();
            set => Set(value);
        }

        /// <summary>
        /// The selected time of the accident
        /// </summary>
        public TimeSpan SelectedTime
        {
            get => Get<TimeSpan>(DateTime.Now.TimeOfDay);
            set
            {
                if (Set(value))
                {
                    // Update the date and time field
                    Notify(nameof(DateAndTime));
                }
            }
        }

        /// <summary>
        /// The place of the accident, where the insured's vehicle is nominated
        /// </summary>
        public string State
        {
            // State has no empty-string default, unlike City and Street; SetLocation handles both
            // null and empty.
            get => Get<string>();
            set
            {
                if (Set(value))
                {
                    SetLocation();
                }
            }
        }

        /// <summary>
        /// The place of the accident, where the insured's vehicle is nominated
        /// </summary>
        public string Street
        {
            get => Get<string>("");
            set
            {
                if (Set(value))
                {
                    SetLocation();
                }
            }
        }

        /// <summary>
        /// List of witnesses of the nominated vehicle
        /// </summary>
        public ObservableCollection<IClaimItem> Witnesses { get; set; } = new ObservableCollection<IClaimItem>();

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public NewClaimVM()
        {
            #region Page and ViewModel Data

            // Prepare the DocumentID for this claim.
            claimReportNumber = Tools.NewGuid;

            #region (Insured Vehicle Flagging)

            // All new and old properties MUST be flagged:

            // A) When an object is new:
            // Always true
            // B) When an object can be carried from old to new:
            // Always true, unless its part of the result set of another vehicle.

            // Flag the default vehicle as Insured.
            InsuredVehicle.VehicleInfo.IsInsuredObject = InsuredVehicle.DriverInfo.IsInsuredObject =
                                                         InsuredVehicle.IsInsuredObject = true;

            #endregion

            // Prepare (Page and VM) access.
            _otherListPage = (ListPage)Tools.PageFactory.GetPage(NavPages.OtherListPage);
            // List page and its view model are created once here and shared by all the lists this
            // form opens.
            _otherListVM = _otherListPage.VM;

            // Prepare the confirmation page.
            _confirmationPage = (ConfirmationPage)Tools.PageFactory.GetPage(NavPages.ConfirmationPage);

            #endregion

            // Not awaited: the location arrives later, and a claim submitted before then is sent
            // with empty coordinates.
            GetGeoLocation();
        }

        #endregion Constructor

        #region Base Overrides

        /// <summary>
        /// Performs actions with the selected object
        /// </summary>
        /// <param name="obj"></param>
        public override void GenericAction(object obj)
        {
            // is a valuetuple
            if (obj is ValueTuple<string, ObservableCollection<IClaimItem>> tuple)
            {
                // Build the OtherListPage
                if (tuple.Item1 == GENERAL_PHOTO_LIST || tuple.Item1 == POLICE_REPORT_PHOTO_LIST)
                {
                    // Photo lists get an empty parent id so each picture falls back to its own id;
                    // other lists use the claim number as parent.
                    _otherListVM.BuildView(tuple.Item2, tuple.Item1, Guid.Empty);
                }
                else
                {
                    _otherListVM.BuildView(tuple.Item2, tuple.Item1, claimReportNumber);
                }

                Tools.TryPushPage(CurrentPage.Navigation, _otherListPage, false);
            }
        }

        /// <summary>
        /// Performs action with string as parameter
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public override async Task StringActionAsync(string str)
        {
            switch (str)
            {
                case "SUBMIT_CLAIM":
                    // Submitting runs off the UI thread because the service call inside it blocks.
                    await Task.Run(SubmitClaim).ConfigureAwait(false);
                    break;

                case "CANCEL":
                    if (await Tools.PerformCancel().ConfigureAwait(false))
                    {
                        Tools.TryPopPage(CurrentPage.Navigation);
                    }
                    break;

                default:
                    // An unknown action string throws instead of being ignored.
                    throw new NotImplementedException($"Please implement case '{str}' for action 'StringActionAsync'.");
            }
        }

        #endregion Base Overrides

        #region Private Methods

        /// <summary>
        /// Prepares the PreliminaryClaimReport from all added already set properties in ViewModels.
        /// </summary>
        /// <returns></returns>
        private PreliminaryClaimReportInfo CreatePreliminaryReport()
        {
            return new PreliminaryClaimReportInfo
            {
                Id = claimReportNumber,

                Model = "preliminary-claim-report",
                Location = $"x:{_geoLocation?.Latitude},y:{_geoLocation?.Longitude}",
                PolicyNumber = AppValues.Instance.PolicyDetails.PolicyInstance?.InsuranceNumber,

                AccidentInfo = new Tuple<string, string, string>(Street, City, State),

                // Date Time
                DateTimeOfAccidentOrLoss = SelectedDate + SelectedTime,

                // Description
                DescriptionOfEvent = Description,

                // Vehicles
                InsuredVehicleInfo = InsuredVehicle.GetModel(),
                OtherVehicleInfos = Tools.GetModelList(OtherVehicles),

                // Injuries and Witnesses
                InjuriesClaimed = Injuries.Count != 0,
                Injuries = Tools.GetModelList(Injuries),

                // Police Info
                PoliceOnScene = PoliceOnScene,
                PoliceReportNumber = PoliceReportNumber,
                PoliceDepartmentName = PoliceDeparment,

                Witnesses = Tools.GetModelList(Witnesses)
            };
        }

        /// <summary>
        /// Gets the current geographic location.
        /// </summary>
        private async void GetGeoLocation()
        {
            try
            {
                // Retrieve permission status.
                var status = await Tools.CheckAndRequestPermissionAsync(new Permissions.LocationWhenInUse());

                if (status == PermissionStatus.Granted)
                {
                    _geoLocation = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium)).ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
                // Any location failure leaves the report without coordinates instead of stopping
                // the form.
                _geoLocation = null;
            }
        }

        /// <summary>
        /// Opens the ConfirmationPage
        /// </summary>
        private void OpenConfirmationpage(string id)
        {
            // Clear sent picture IDs
            addedClaimPhotos.Clear();

            // Foolproof null check, if there is no confirmation page for debug purposes.
            if (_confirmationPage != null)
            {
                _confirmationPage.VM.DocumentID = id;
                _confirmationPage.VM.CurrentVM = this;

                Tools.TryPushPage(CurrentPage.Navigation, _confirmationPage, false);
            }           
        }

        /// <summary>
        /// Sets the location for the claims report
        /// </summary>
        private void SetLocation()
        {
            // A location is built only when all three parts are set; otherwise it is reset to
            // empty so a partial address is not shown.
            if (!String.IsNullOrEmpty(State) && !String.IsNullOrEmpty(City) && !String.IsNullOrEmpty(Street))
            {
                Location = Street + ", " + City + ", " + State;
            }
            else
            {
                Location = String.Empty;
            }
        }

        /// <summary>
        /// Submits a claim report document
        /// </summary>
        private void SubmitClaim()
        {
            // Keys are translated field labels, so validation can report a missing field by its
            // label.
            Dict sendDict = new Dict
            {
                [Tools.Translate("L_enter_date_time")] = DateAndTime,
                [Tools.Translate("L_enter_date")] = SelectedDate,
                [Tools.Translate("L_enter_time")] = SelectedTime,
                [Tools.Translate("L_enter_location")] = Location,
                [Tools.Translate("L_enter_street")] = Street,
                [Tools.Translate("L_enter_city")] = City,
                [Tools.Translate("L_enter_state")] = State,
                [Tools.Translate("L_enter_description")] = Description,
                [Tools.Translate("L_add_vehicle_for_claim")] = InsuredVehicle.VehicleInfo.DisplayName,

                [Tools.Translate("L_enter_police_department_name_report_num")] = PoliceReportPhotos.Count > 0 ? (PoliceDeparment + PoliceReportNumber) : "0",
                // Insured on the scene
                [Tools.Translate("L_enter_police_report_num")] = PoliceOnScene ? PoliceReportNumber : "Not Empty",
                [Tools.Translate("L_enter_police_department_name")] = PoliceOnScene ? PoliceDeparment : "Not Empty",
            };

            // Check ViewModel values
            if (BaseViewModel.ValidateFields(sendDict))
            {
                // Report creation is kept apart from the service call so a build error shows its
                // own alert and nothing is sent.
                PreliminaryClaimReportInfo report = null;

                // Backup method: Try creating the preliminary Claim Report
                try
                {
                    report = CreatePreliminaryReport();
                }
                catch (Exception)
                {
                    Tools.DisplayAlert(Tools.Translate("L_Error_Creating_Report"), 
                                       "L_Attention", "L_OK");
                    return;
                }

                // Try submitting the DocClaim.
                var id = CallService(
                    (() => InsuredPortalService.SubmitClaimsDocument(report)),
                    error: Tools.Translate("L_Error_Submit_claim"),
                    successAction: () => _Log.Info(methodName: nameof(SubmitClaim), msg: "Claim Submission Completed."),
                    parentMethod: nameof(SubmitClaim),
                    logMsg: "Unable to submit the claim.");

                // A null id means the submission failed; the form stays open and photo ids are
                // kept.
                if (id != null)
                {
                    // Open the confirmation page
                    OpenConfirmationpage(id);
                }
            }
        }

        #endregion Private Methods
    }
}
