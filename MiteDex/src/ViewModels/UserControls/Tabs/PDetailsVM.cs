using MiteDex.Helper;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Services;
using MiteDex.ViewModels.UserControls.Claims;
using MiteDex.Views.TabDetails;
using MiteDex.ViewModels.Misc;
using MiteDex.Interfaces.Internal;
using MiteDex.Views.TabClaims;

using System.Linq;
using Xamarin.Forms;
using static MiteDex.Helper.Tools;
using static MiteDex.Helper.ViewTools;
using MiteDex.Enums;
using System.Threading.Tasks;
using System;

namespace MiteDex.ViewModels.UserControls.Tabs
{
    /// <summary>
    /// Details tab of the policy carousel: opens policy declaration documents and vehicle or driver
    /// detail pages. GetDeclarationFormIds supplies declarations as a form id to name map, and they
    /// open through the parent PolicyCarouselVM. Either the first declaration opens, or the one
    /// chosen in a picker. Selected list items open a modal info page from a background task.
    /// </summary>
    public class PDetailsVM : VehiclePickerVM, IChildViewModel<PolicyCarouselVM>
    {
        static readonly ILog _Log = LoggerService.GetLog(nameof(PDetailsVM));

        public const string POLICY_DEC = "PolicyDeclaration";

        public PolicyCarouselVM ParentVM
        {
            get => Get<PolicyCarouselVM>();
            set => Set(value);
        }

        public string SelectedDeclarationPickerItem
        {
            get => Get<string>();
            set
            {
                // Resetting to null right away lets the same picker entry be chosen again; the
                // nested set does not reopen because its value is null.
                if (Set(value) && value != null)
                {
                    SelectedDeclarationPickerItem = null;
                    OpenPolicyDeclarationWithFormId(value);
                }
            }
        }

        public IListItem SelectedItem
        {
            get => Get<IListItem>();
            set 
            {
                Set(value);
                if (value != null)
                {
                    // Cleared before opening, and the page is built and pushed from a background
                    // task.
                    SelectedItem = null;
                    Task.Run(() => OpenDetailInfoPage(value));
                }
            }
        }

        public override void GenericAction(object obj)
        {
            if (obj is IListItem item)
            {
                Task.Run(() => OpenDetailInfoPage(item));
                return;
            }

            // A picker argument is opened in code so the declaration choice appears.
            if (obj is Picker picker)
            {
                picker.Open();
                return;
            }
        }

        public override void StringAction(string str)
        {
            // Any other string goes to the inherited vehicle picker handling.
            if (str == POLICY_DEC)
            {
                if (GetDeclarationFormIds(out var dictionary))
                {
                    // Opens the first declaration the map yields, passing its name as title and
                    // its key as form id.
                    var pair = dictionary?.FirstOrDefault();
                    ParentVM.OpenDocument(pair?.Value, pair?.Key);
                }
            }
            else
                base.StringAction(str);
        }

        void OpenPolicyDeclarationWithFormId(string value)
        {
            if (GetDeclarationFormIds(out var dictionary))
            {
                // Matches the chosen text as a substring of the document name and takes the first
                // hit; no hit passes null title and id to OpenDocument.
                var pair = dictionary?.Where(c => c.Value.Contains(value))?.FirstOrDefault();
                ParentVM.OpenDocument(pair?.Value, pair?.Key);
            }
        }

        void OpenDetailInfoPage(IListItem value)
        {
            // Empty items open nothing.
            if (!value.IsEmpty)
            {
                if (Tools.PageFactory.GetPage(NavPages.Vehicle_Driver_InfoPage) is Vehicle_Driver_InfoPage page)
                {
                    page.VM.ListItem = value;
                    // Records in the event log whether the item is a Vehicle.
                    EventRec += $"\nSelectedPDetailItem|IsVehicle: {value is Vehicle}";
                    // Pushed as a modal page on the current page's navigation.
                    Tools.TryPushPage(CurrentPage.Navigation, page, isModalPage: true);
                }
            }
        }
    }
}
