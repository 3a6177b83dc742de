/*
 * Edits one claim detail (a vehicle, driver, passenger, injury, witness or combined
 * vehicle-driver-passenger entry) in a modal form. A BuildView overload picks the view kind,
 * reuses a cached editor view model for that kind, points it at the item being edited and makes it
 * CurrentObject. The picker, StringAction and StringActionAsync then act on CurrentObject
 * according to CurrentSelectedView. Save, add, cancel and delete pass driver's license photos
 * through the static NewClaimVM.addedClaimPhotos list, whose entries a background task removes on
 * the service. Picking a policy driver whose name and birth date match the policy holder also
 * fills in the holder's contact details.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;
using MiteDex.Models.Claims;
using MiteDex.Models.InsuredPortal;
using MiteDex.Services;
using MiteDex.ViewModels.UserControls.Claims;
using Xamarin.Forms;
using ContentViews = MiteDex.Enums.ContentViews;
using static MiteDex.Helper.FormVM;
using static MiteDex.Helper.MarkupExtensions.AppValues;

namespace MiteDex.ViewModels.TabClaims
{
    public class DetailVM : FormVM
    {
        public const string PHOTOS_DRIVER_LICENSE = "Driver's License";

        /// <summary>
        /// Receives Add and Delete calls for passengers, injuries, witnesses and combined entries,
        /// so it must be set before those kinds are added or deleted.
        /// </summary>
        public ListVM listVM;
        /// <summary>
        /// Snapshot of the policy holder, taken once in the constructor. SetViewValues compares
        /// picked drivers against its FullName and DateOfBirth strings and copies its contact
        /// fields when both match.
        /// </summary>
        private readonly DriverVM _tempDriver;
        /// <summary>
        /// One editor per view kind, created lazily by its BuildView overload and then kept, so
        /// each kind's editor is reused for every later item of that kind.
        /// </summary>
        private DriverVM _driverVM;
        private InjuryVM _injuryVM;
        private PassengerVM _passengerVM;
        private VehicleDriverPassengerVM _vehicleDriverPassengerVM;
        private VehicleVM _vehicleVM;
        private WitnessVM _witnessVM;

        public DetailVM()
        {
            var policy = Instance.PolicyDetails.PolicyInstance;

            // Reads Instance.PolicyDetails at construction, so policy details must already be
            // loaded. Street joins Street1 and Street2 with a space. The phone falls back from
            // cell to home to work number and stays null if all three are missing.
            _tempDriver = new()
            {
                FullName = Instance.PolicyDetails.PolicyHolder.FullName,
                DateOfBirth = Instance.PolicyDetails.PolicyHolder.DateOfBirth.ToDateString,
                DriversLicenseNumber = Instance.PolicyDetails.PolicyHolder.LicenseNumber,
                Street = policy.MailingAddress.Street1 + " " + policy.MailingAddress.Street2,
                City = policy.MailingAddress.City,
                State = policy.MailingAddress.State.Label,
                PhoneNumber = policy.CellPhone?.Number ?? policy.HomePhone?.Number ?? policy.WorkPhone?.Number,
                EmailAddress = policy.EmailAddress?.Address,
                InsuranceCompany = "MiteDex",
                PolicyNumber = policy.InsuranceNumber
            };
        }

        /// <summary>
        /// Must be set before StringAction runs, since every completed command ends by popping the
        /// modal from it.
        /// </summary>
        public INavigation CurrentNavigation { get; internal set; }
        public bool HasHeader { get => Get(false); set => Set(value); }
        /// <summary>
        /// True when the item passed to BuildView reports IsEmpty.
        /// </summary>
        public bool IsNew { get => Get(false); set => Set(value); }
        public ObservableCollection<IPicker> PickerItemsSource { get; set; } = new();

        public ContentViews CurrentSelectedView { get => Get(ContentViews.NULL); set => Set(value); }
        public IClaimDetail CurrentObject { get => Get<IClaimDetail>(); set => Set(value); }
        /// <summary>
        /// Choosing a policy vehicle or driver copies its values into CurrentObject and marks it as
        /// a policy item.
        /// </summary>
        public IPicker SelectedPickerItem
        {
            get => Get<IPicker>();
            set
            {
                if (Set(value) && value != null)
                {
                    // Reassigning null re-enters this setter, where the null check stops any
                    // further work. This leaves the picker with no selection before the values are
                    // copied.
                    SelectedPickerItem = null;
                    SetViewValues(value);
                    // Needs CurrentObject to have been set by a BuildView call first.
                    CurrentObject.IsPolicyItem = true;
                }
            }
        }

        /// <summary>
        /// Only Picker arguments are opened; anything else is ignored.
        /// </summary>
        public override void GenericAction(object obj)
        {
            if (obj is Picker picker)
                ViewTools.Open(picker);
        }

        /// <summary>
        /// Runs the named command on CurrentObject and then closes the modal. ADD and SAVE return
        /// early without closing when HasValidFields fails, so the form stays open for correction.
        /// </summary>
        public override void StringAction(string str)
        {
            switch (str)
            {
                case "ADD":
                    if (CurrentObject.HasValidFields()) PerformAdd();
                    else return;
                    break;
                case "SAVE":
                    if (CurrentObject.HasValidFields()) PerformSave();
                    else return;
                    break;
                case "CANCEL":
                    PerformCancel();
                    break;
                case "DELETE":
                    PerformDelete();
                    break;
                // Any other command name throws, so every new command string needs a case here.
                default: throw new($"Please implement case '{str}' in '{nameof(StringAction)}'.");
            }

            // Reached after every handled command; the returned task is not awaited.
            CurrentNavigation.PopModalAsync();
        }

        /// <summary>
        /// Resets CurrentObject to an empty, non-policy item. For ADD_NEW on a hand-entered vehicle
        /// or driver that already has values, the user must confirm first, and declining leaves
        /// everything unchanged.
        /// </summary>
        public override async Task StringActionAsync(string str)
        {
            if (str is "ADD_NEW" && CurrentObject.IsPolicyItem is false)
            {
                if ((CurrentObject is VehicleVM vvm && vvm.HasValues()) ||
                    (CurrentObject is DriverVM dvm && dvm.HasValues()))
                {
                    // ConfigureAwait(true): the fields below are cleared on the UI thread.
                    if (!await Application.Current.MainPage.DisplayAlert("Attention", "Are you sure you want to clear all the information you have entered?", "Yes, Clear All Fields", "Close").ConfigureAwait(true))
                        return;

                    // A hand-entered driver's license photos are queued for removal on the service
                    // before the fields are cleared.
                    if (CurrentObject is DriverVM)
                        PerfomDeletePhotos(_driverVM.DriversLicensePhotos);
                }
            }
            
            // Runs for every command string, not only ADD_NEW. It also runs when the current item
            // came from the policy picker, where no confirmation is asked.
            CurrentObject.IsPolicyItem = false;
            CurrentObject.ClearObject();
        }

        /// <summary>
        /// Every overload follows the same order: IsNew and the view kind are set, and the cached
        /// editor becomes CurrentObject. ActualVM is then set before SetObjectForView so the editor
        /// loads from the item passed in.
        /// </summary>
        internal void BuildView(VehicleVM vehicleVM)
        {
            IsNew = vehicleVM.IsEmpty;
            CurrentSelectedView = ContentViews.Vehicle;
            _vehicleVM ??= new();
            CurrentObject = _vehicleVM;
            _vehicleVM.ActualVM = vehicleVM;
            _vehicleVM.SetObjectForView();
        }

        internal void BuildView(PassengerVM passengerVM)
        {
            IsNew = passengerVM.IsEmpty;
            CurrentSelectedView = ContentViews.Passenger;
            _passengerVM ??= new();
            CurrentObject = _passengerVM;
            _passengerVM.ActualVM = passengerVM;
            _passengerVM.SetObjectForView();
        }

        internal void BuildView(InjuryVM injuryVM)
        {
            IsNew = injuryVM.IsEmpty;
            CurrentSelectedView = ContentViews.Injury;
            _injuryVM ??= new();
            CurrentObject = _injuryVM;
            _injuryVM.ActualVM = injuryVM;
            _injuryVM.SetObjectForView();
        }

        internal void BuildView(WitnessVM witnessVM)
        {
            IsNew = witnessVM.IsEmpty;
            CurrentSelectedView = ContentViews.Witness;
            _witnessVM ??= new();
            CurrentObject = _witnessVM;
            _witnessVM.ActualVM = witnessVM;
            _witnessVM.SetObjectForView();
        }

        internal void BuildView(DriverVM driverVM)
        {
            IsNew = driverVM.IsEmpty;
            CurrentSelectedView = ContentViews.Driver;
            _driverVM ??= new();
            CurrentObject = _driverVM;
            _driverVM.ActualVM = driverVM;
            _driverVM.SetObjectForView();
        }

        internal void BuildView(VehicleDriverPassengerVM vehicleDriverPassengerVM)
        {
            IsNew = vehicleDriverPassengerVM.IsEmpty;
            CurrentSelectedView = ContentViews.VehicleDriverPassenger;
            _vehicleDriverPassengerVM ??= new();
            CurrentObject = _vehicleDriverPassengerVM;
            _vehicleDriverPassengerVM.ActualVM = vehicleDriverPassengerVM;
            _vehicleDriverPassengerVM.SetObjectForView();
        }

        /// <summary>
        /// Each item is cast to Picture, so a collection holding another IClaimItem type throws
        /// InvalidCastException. Each picture's id model is appended to the shared static list.
        /// </summary>
        private void AddToStaticList(ObservableCollection<IClaimItem> collection)
        {
            foreach (Picture item in collection)
                NewClaimVM.addedClaimPhotos.Add(item.GetPitureIdModel());
        }

        /// <summary>
        /// Does nothing while the shared list is empty. Otherwise RemoveAddedPhotos runs on a
        /// thread-pool task that is not awaited, so the modal can close before the service call
        /// finishes.
        /// </summary>
        private void PerfomDeletePhotos(ObservableCollection<IClaimItem> photos, bool canceled = false)
        {
            if (NewClaimVM.addedClaimPhotos.Count > 0)
                Task.Run(() => RemoveAddedPhotos(photos, canceled));
        }

        /// <summary>
        /// Vehicle and driver are only saved. The list-backed kinds are saved and then added to
        /// listVM, and Person does nothing.
        /// </summary>
        private void PerformAdd()
        {
            switch (CurrentSelectedView)
            {
                case ContentViews.Vehicle:
                    PerformSave();
                    break;
                case ContentViews.Driver:
                    PerformSave();
                    break;
                case ContentViews.VehicleDriverPassenger:
                    PerformSave();
                    listVM.Add();
                    break;
                case ContentViews.Passenger:
                    PerformSave();
                    listVM.Add();
                    break;
                case ContentViews.Person:
                    break;
                case ContentViews.Injury:
                    PerformSave();
                    listVM.Add();
                    break;
                case ContentViews.Witness:
                    PerformSave();
                    listVM.Add();
                    break;
            }
        }

        /// <summary>
        /// Cancel only affects photos. For a driver that is the insured object, or for any combined
        /// entry, all tracked photos are removed on the service.
        /// </summary>
        private void PerformCancel()
        {
            switch (CurrentSelectedView)
            {
                case ContentViews.Driver:
                    if (CurrentObject.IsInsuredObject)
                        PerfomDeletePhotos(_driverVM.DriversLicensePhotos, true);
                    break;
                case ContentViews.VehicleDriverPassenger:
                    PerfomDeletePhotos(_vehicleDriverPassengerVM.DriverInfo.DriversLicensePhotos, true);
                    break;
            }
        }

        /// <summary>
        /// Every kind except Person deletes CurrentObject, and the list-backed kinds also remove
        /// the entry from listVM.
        /// </summary>
        private void PerformDelete()
        {
            switch (CurrentSelectedView)
            {
                case ContentViews.Vehicle:
                    CurrentObject.Delete();
                    break;
                case ContentViews.Driver:
                    CurrentObject.Delete();
                    // The license photos are added to the shared list first. This makes the count
                    // check pass and lets the canceled removal, which sends the whole list,
                    // include them.
                    AddToStaticList(_driverVM.DriversLicensePhotos);
                    PerfomDeletePhotos(_driverVM.DriversLicensePhotos, true);
                    break;
                case ContentViews.VehicleDriverPassenger:
                    CurrentObject.Delete();
                    AddToStaticList(_vehicleDriverPassengerVM.DriverInfo.DriversLicensePhotos);
                    PerfomDeletePhotos(_vehicleDriverPassengerVM.DriverInfo.DriversLicensePhotos, true);
                    // Continues into the Passenger branch so the combined entry is also removed
                    // from listVM.
                    goto case ContentViews.Passenger;
                case ContentViews.Passenger:
                    CurrentObject.Delete();
                    listVM.Delete();
                    break;
                case ContentViews.Person:
                    break;
                case ContentViews.Injury:
                    CurrentObject.Delete();
                    listVM.Delete();
                    break;
                case ContentViews.Witness:
                    CurrentObject.Delete();
                    listVM.Delete();
                    break;
            }
        }

        /// <summary>
        /// For insured drivers and for combined entries, saving also removes tracked photos that
        /// are no longer in the license photo collection.
        /// </summary>
        private void PerformSave()
        {
            switch (CurrentSelectedView)
            {
                case ContentViews.Vehicle:
                    CurrentObject.Save();
                    break;
                case ContentViews.Driver:
                    CurrentObject.Save();
                    if (CurrentObject.IsInsuredObject)
                        PerfomDeletePhotos(_driverVM.DriversLicensePhotos);
                    break;
                case ContentViews.VehicleDriverPassenger:
                    CurrentObject.Save();
                    PerfomDeletePhotos(_vehicleDriverPassengerVM.DriverInfo.DriversLicensePhotos);
                    break;
                case ContentViews.Passenger:
                    CurrentObject.Save();
                    break;
                case ContentViews.Person:
                    break;
                case ContentViews.Injury:
                    CurrentObject.Save();
                    break;
                case ContentViews.Witness:
                    CurrentObject.Save();
                    break;
            }
        }

        /// <summary>
        /// With canceled, every tracked photo is removed on the service. Otherwise only tracked
        /// photos whose Id is absent from photos are removed. The shared list is cleared only when
        /// the service call reports success.
        /// </summary>
        private async Task RemoveAddedPhotos(ObservableCollection<IClaimItem> photos, bool canceled = false)
        {
            // Yields so that the rest runs without the caller's synchronization context.
            await Task.Delay(1).ConfigureAwait(false);

            if (canceled)
            {
                if (CallService(() => InsuredPortalService.RemovePhotos(NewClaimVM.addedClaimPhotos)))
                    NewClaimVM.addedClaimPhotos.Clear();
            }
            else
            {
                // Example: tracked ids 1, 2 and 3 with photos holding id 2 give temp ids 1 and 3.
                // After a successful removal the whole list is cleared, id 2 included.
                var temp = NewClaimVM.addedClaimPhotos.Where(i => !photos.Select(c => c.Id).Contains(i.Id)).ToList();

                // When nothing is left to remove, no call is made and the list keeps its entries.
                if (temp?.Count() > 0 && CallService(() => InsuredPortalService.RemovePhotos(temp)))
                    NewClaimVM.addedClaimPhotos.Clear();
            }
        }

        /// <summary>
        /// A vehicle fills make, model, year and VIN, but only when CurrentObject is a VehicleVM. A
        /// driver is applied according to CurrentObject.Title, and each case also requires the
        /// matching editor type, so a Title and type that disagree change nothing.
        /// </summary>
        private void SetViewValues(IPicker detail)
        {
            if (detail is Vehicle vehicle && CurrentObject is VehicleVM vvm)
            {
                vvm.Make = vehicle.Make.Description;
                vvm.Model = vehicle.Model.Description;
                vvm.Year = vehicle.Year.ToString();
                vvm.VIN = vehicle.VIN;
            }
            else if (detail is Driver driver)
            {
                // Only the driver case copies the license number and birth date; the other cases
                // take just the name.
                switch (CurrentObject.Title)
                {
                    case FM.DRIVER when CurrentObject is DriverVM dvm:
                        dvm.FullName = driver.FullName;
                        dvm.DriversLicenseNumber = driver.LicenseNumber;
                        dvm.DateOfBirth = driver.DateOfBirth.ToDateString;

                        // Example: a picked driver with the holder's exact full name and the same
                        // birth date string counts as the holder. The address, phone and email are
                        // then copied from the snapshot, and for a driver also the insurance
                        // company and policy number. Any difference in either string skips this
                        // step.
                        if (driver.FullName == _tempDriver.FullName && driver.DateOfBirth.ToDateString == _tempDriver.DateOfBirth)
                        {
                            dvm.Street = _tempDriver.Street;
                            dvm.City = _tempDriver.City;
                            dvm.State = _tempDriver.State;
                            dvm.PhoneNumber = _tempDriver.PhoneNumber;
                            dvm.EmailAddress = _tempDriver.EmailAddress;
                            dvm.InsuranceCompany = _tempDriver.InsuranceCompany;
                            dvm.PolicyNumber = _tempDriver.PolicyNumber;
                        }
                        break;
                    case FM.PASSENGER when CurrentObject is PassengerVM pvm:
                        pvm.FullName = driver.FullName;

                        if (driver.FullName == _tempDriver.FullName && driver.DateOfBirth.ToDateString == _tempDriver.DateOfBirth)
                        {
                            pvm.Street = _tempDriver.Street;
                            pvm.City = _tempDriver.City;
                            pvm.State = _tempDriver.State;
                            pvm.PhoneNumber = _tempDriver.PhoneNumber;
                            pvm.EmailAddress = _tempDriver.EmailAddress;
                        }
                        break;
                    case FM.WITNESS when CurrentObject is WitnessVM wvm:
                        wvm.FullName = driver.FullName;

                        if (driver.FullName == _tempDriver.FullName && driver.DateOfBirth.ToDateString == _tempDriver.DateOfBirth)
                        {
                            wvm.Street = _tempDriver.Street;
                            wvm.City = _tempDriver.City;
                            wvm.State = _tempDriver.State;
                            wvm.PhoneNumber = _tempDriver.PhoneNumber;
                            wvm.EmailAddress = _tempDriver.EmailAddress;
                        }
                        break;
                    case FM.INJURY when CurrentObject is InjuryVM ivm:
                        ivm.FullName = driver.FullName;

                        if (driver.FullName == _tempDriver.FullName && driver.DateOfBirth.ToDateString == _tempDriver.DateOfBirth)
                        {
                            ivm.Street = _tempDriver.Street;
                            ivm.City = _tempDriver.City;
                            ivm.State = _tempDriver.State;
                            ivm.PhoneNumber = _tempDriver.PhoneNumber;
                            ivm.EmailAddress = _tempDriver.EmailAddress;
                        }
                        break;
                }
            }
        }
    }
}
