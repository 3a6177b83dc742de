/*
 * Claim entry for a vehicle, made up of a DriverVM and a VehicleVM plus a passenger collection.
 * Both children take this instance's Id as their parent. GenericAction sends a tapped child to a
 * shared detail page and the passenger collection to a list page. It uses the same ActualVM
 * edit-copy flow as the other claim entries. Unlike them, Save and SetObjectForView hand over the
 * driver and vehicle objects by reference, and they copy only the passenger items from one
 * collection into the other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;
using MiteDex.ViewModels.TabClaims;
using MiteDex.Views;
using MiteDex.Views.TabClaims;
using Xamarin.Forms;
using MiteDex.Services;

namespace MiteDex.ViewModels.UserControls.Claims
{
    public class VehicleDriverPassengerVM : BaseViewModel, IClaimDetail
    {
        /// <summary>
        /// Key that ListVM.BuildView receives when the passenger list is opened.
        /// </summary>
        public const string PASSENGER_LIST = "Passengers";
        public bool isOtherVehicle;
        private const string NOT_SPECIFIED= "L_Not_Specified";
        private Page _detailPage;
        private DetailVM _detailVM;
        private Page _listPage;
        private ListVM _listVM;
        public Guid Id { get; set; } = Tools.NewGuid;
        /// <summary>
        /// The default is read from the static NewClaimVM.claimReportNumber at the moment the
        /// instance is constructed.
        /// </summary>
        public Guid ParentId { get; set; } = NewClaimVM.claimReportNumber;
        /// <summary>
        /// Field initialisers have already assigned Id, so both children are parented to it. The
        /// list page and its VM are resolved once for each instance.
        /// </summary>
        public VehicleDriverPassengerVM()
        {
            DriverInfo = new DriverVM(Id);
            VehicleInfo = new VehicleVM(Id);
            _listPage = Tools.PageFactory.GetPage(NavPages.ListPage);
            _listVM = ((ListPage)_listPage).VM;
        }

        public VehicleDriverPassengerVM ActualVM { get; set; }
        /// <summary>
        /// Three lines with translated labels. Example: vehicle "Ford Focus 2015", no driver and 2
        /// passengers gives the vehicle line, then the translated "L_Not_Specified" on the driver
        /// line, then 2 on the passengers line.
        /// </summary>
        public string DisplayName
        {
            get
            {
                var vehicle = string.IsNullOrEmpty(VehicleInfo?.DisplayName) ? NOT_SPECIFIED.Translate() : VehicleInfo?.DisplayName;
                var driver = string.IsNullOrEmpty(DriverInfo?.DisplayName) ? NOT_SPECIFIED.Translate() : DriverInfo?.DisplayName;
                return $"{"L_Vehicle".Translate()}: {vehicle}\n{"L_Driver".Translate()}: {driver}\n{"L_Passengers".Translate()}: {Passengers.Count}";
            }
        }
        public DriverVM DriverInfo { get => Get<DriverVM>(); set { if (Set(value)) NotifyProperties(); } }

        public override bool EnableSubmitButton => true;
        public string Icon { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Changes to the Passengers collection do not raise this property here. NotifyElements
        /// raises it on demand.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(DriverInfo.DisplayName) && string.IsNullOrEmpty(VehicleInfo.DisplayName) && Passengers.Count == 0;
        public bool IsInsuredObject { get => Get<bool>(false); set => Set(value); }
        public bool IsPolicyItem { get => Get<bool>(false); set => Set(value); }
        public string Title => "Other Vehicle Info";
        public VehicleVM VehicleInfo { get => Get<VehicleVM>(); set { if (Set(value)) NotifyProperties(); } }
        public ObservableCollection<IClaimItem> Passengers { get; set; } = new ObservableCollection<IClaimItem>();
        public void ClearObject()
        {
            Clear();
            IsInsuredObject = ActualVM.IsInsuredObject;
            NotifyProperties();

        }

        /// <summary>
        /// Unlike PersonVM and VehicleVM, this does not restore IsInsuredObject after clearing.
        /// </summary>
        public void Delete()
        {
            ActualVM.Clear();
            ActualVM.NotifyProperties();

        }

        /// <summary>
        /// The detail page and its VM are created on first use and reused afterwards, and each call
        /// rebuilds the view for the tapped object. The passenger list goes onto the modal
        /// navigation stack when the entry is not insured, and onto the normal stack when it is.
        /// Any other argument type does nothing.
        /// </summary>
        public override void GenericAction(object obj)
        {
            _detailPage ??= Tools.PageFactory.GetPage(NavPages.DetailPage);
            _detailVM ??= Tools.GetPageVM<DetailVM>(_detailPage);

            switch (obj)
            {
                case VehicleVM vehicle:
                    _detailVM.BuildView(vehicle);
                    Tools.TryPushPage(CurrentPage.Navigation, _detailPage, true, true, nameof(GenericAction), false);
                    break;
                case DriverVM driver:
                    _detailVM.BuildView(driver);
                    Tools.TryPushPage(CurrentPage.Navigation, _detailPage, true, true, nameof(GenericAction), false);
                    break;
                case ObservableCollection<IClaimItem> list:
                {
                    _listVM.BuildView(list, PASSENGER_LIST, Id);
                    if (!IsInsuredObject) Tools.TryPushPage(CurrentModalPage.Navigation, _listPage, false, true, nameof(GenericAction), true);
                    else Tools.TryPushPage(CurrentPage.Navigation, _listPage, false, true, nameof(GenericAction), false);
                    break;
                }
                default: return;
            }
        }

        /// <summary>
        /// Nests the driver's and vehicle's own models, and the passengers through GetModelList.
        /// </summary>
        public object GetModel()
        {
            return new
            {
                Id,
                ParentId,
                DriverInfo = DriverInfo.GetModel(),
                VehicleInfo = VehicleInfo.GetModel(),
                Passengers = Passengers.GetModelList()
            };
        }

        /// <summary>
        /// The two names are joined, so one of them is enough. For example, driver "" and vehicle
        /// "Ford Focus" gives "Ford Focus".
        /// </summary>
        public bool HasValidFields()
        {
            return ValidateFields(new Dict
            {
                {"L_add_vehicle_driver_info".Translate(), DriverInfo.DisplayName + VehicleInfo.DisplayName}
            });
        }

        public void NotifyProperties()
        {
            Notify("DisplayName");
            Notify("IsEmpty");
            Notify("EnableSubmitButton");
        }

        /// <summary>
        /// ActualVM receives the same DriverVM and VehicleVM instances, so later edits to those
        /// children show in both. Passengers are copied item by item after ActualVM's list is
        /// cleared.
        /// </summary>
        public void Save()
        {
            ActualVM.DriverInfo = DriverInfo;
            ActualVM.VehicleInfo = VehicleInfo;
            ActualVM.IsPolicyItem = IsPolicyItem;
            ActualVM.IsInsuredObject = IsInsuredObject;
            ActualVM.Icon = Icon;
            ActualVM.Passengers.Clear();
            ActualVM.Passengers.AddRange(Passengers);
            ActualVM.NotifyProperties();

        }

        /// <summary>
        /// The collection is cleared and refilled rather than replaced, so a view bound to
        /// Passengers keeps the same collection object.
        /// </summary>
        public void SetObjectForView()
        {
            DriverInfo = ActualVM.DriverInfo;
            VehicleInfo = ActualVM.VehicleInfo;
            IsPolicyItem = ActualVM.IsPolicyItem;
            IsInsuredObject = ActualVM.IsInsuredObject;
            Icon = ActualVM.Icon;
            Passengers.Clear();
            Id = ActualVM.Id;
            ParentId = ActualVM.ParentId;
            Passengers.AddRange(ActualVM.Passengers);
            NotifyProperties();
        }

        internal void NotifyElements()
        {
            Notify("IsEmpty");
        }

    }
}
