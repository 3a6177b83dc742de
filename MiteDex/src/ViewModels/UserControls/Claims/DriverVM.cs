/*
 * Edit model for a driver in a claim. It adds a license number, insurance company, policy number
 * and license photos to the passenger data. It works on a copy: SetObjectForView pulls values from
 * ActualVM into this instance, and Save pushes them back. Each step then hands over to the base
 * class for the shared person fields. GenericAction shows a photo collection on a list page pushed
 * onto the current modal page's stack.
 */
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Services;
using MiteDex.Views.TabClaims;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

using Xamarin.Forms;

using static MiteDex.Helper.Tools;

namespace MiteDex.ViewModels.UserControls.Claims
{
    public class DriverVM : PassengerVM
    {
        public const string LICENSE_PHOTOS = "Driver's License Photos";

        /// <summary>
        /// Created on the first GenericAction and reused afterwards, so the same page instance is
        /// rebuilt and pushed each time.
        /// </summary>
        ListPage _listPage;

        public string DriversLicenseNumber
        {
            get => Get<string>();
            set => Set(value);
        }

        public string InsuranceCompany
        {
            get => Get<string>();
            set => Set(value);
        }

        public string PolicyNumber
        {
            get => Get<string>();
            set => Set(value);
        }

        public ObservableCollection<IClaimItem> DriversLicensePhotos { get; set; } = new ObservableCollection<IClaimItem>();

        public DriverVM(Guid parentId = new Guid()) : base(parentId) { }

        public override void ClearObject()
        {
            // Photos are cleared here because the base class only knows the inherited fields.
            DriversLicensePhotos.Clear();
            base.ClearObject();
        }

        public override void GenericAction(object obj)
        {
            if (obj is ObservableCollection<IClaimItem> collection)
            {
                if (_listPage == null)
                    _listPage = Tools.PageFactory.GetPage(NavPages.ListPage) as ListPage;

                // Service-side deletion is turned off before BuildView fills the page with the
                // collection, the LICENSE_PHOTOS title and this driver's ParentId.
                _listPage.VM.AllowDeleteOnService = false;
                _listPage.VM.BuildView(collection, DriverVM.LICENSE_PHOTOS, ParentId);

                CurrentModalPage.Navigation.PushAsync(_listPage);
            }
        }

        public override object GetModel()
        {
            // Shape sent as the model; the photo collection is not part of it.
            return new { DriversLicenseNumber, InsuranceCompany, PolicyNumber, AddressInfo, NameInfo, Injured, Description, ParentId, Id };
        }

        public override string GetTitle()
        {
            return "Driver";
        }

        public bool HasValues()
        {
            // True when the base reports non-empty data or any listed driver value is set; for
            // example, one attached photo makes it true even with IsEmpty true. InsuranceCompany
            // and PolicyNumber are not checked.
            return !IsEmpty 
                || !string.IsNullOrEmpty(DriversLicenseNumber)
                || Injured
                || DriversLicensePhotos.Count != 0;
        }

        public override void Save()
        {
            // ActualVM must be a DriverVM; otherwise item is null and the next line throws.
            var item = ActualVM as DriverVM;

            item.InsuranceCompany = InsuranceCompany;
            item.DriversLicenseNumber = DriversLicenseNumber;
            item.PolicyNumber = PolicyNumber;

            // Photos are replaced rather than merged, so the stored list ends up equal to the
            // edited one.
            item.DriversLicensePhotos.Clear();
            item.DriversLicensePhotos.AddRange(DriversLicensePhotos);

            base.Save();
        }

        public override void SetObjectForView()
        {
            // The insured and policy flags are copied before any other field.
            IsInsuredObject = ActualVM.IsInsuredObject;
            IsPolicyItem = ActualVM.IsPolicyItem;

            var item = ActualVM as DriverVM;

            InsuranceCompany = item.InsuranceCompany;
            DriversLicenseNumber = item.DriversLicenseNumber;
            PolicyNumber = item.PolicyNumber;

            DriversLicensePhotos.Clear();
            DriversLicensePhotos.AddRange(item.DriversLicensePhotos);

            base.SetObjectForView();

            // Raised last, after the base fields are also copied, so bindings see DisplayName and
            // IsEmpty in their final state.
            Notify(nameof(DisplayName));
            Notify(nameof(IsEmpty));
        }
    }
}
