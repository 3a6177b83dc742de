/*
 * Home screen model that reuses the vehicle picker behaviour and adds a bindable Name, which reads
 * as an empty string until set.
 */
using MiteDex.Enums;
using MiteDex.Models.InsuredPortal;
using MiteDex.Interfaces.Internal;
using MiteDex.Helper;
using MiteDex.Services;
using MiteDex.ViewModels.Misc;


using Xamarin.Forms;

using static MiteDex.Helper.Tools;
using static MiteDex.Helper.MarkupExtensions.AppValues;
using Newtonsoft.Json;
using MiteDex.Helper.TriggerActions;

namespace MiteDex.ViewModels.UserControls.Menu
{
    public class HomeVM : VehiclePickerVM
    {
        public string Name
        {
            get => Get<string>("");
            set => Set(value);
        }
    }
}
