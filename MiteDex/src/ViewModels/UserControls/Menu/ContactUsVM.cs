/*
 * Contact list handler: when a key-value pair is tapped, its value goes to MakePhoneCall as the
 * number; any other argument is ignored.
 */
using MiteDex.Enums;
using MiteDex.Models.InsuredPortal;
using MiteDex.Interfaces.Internal;
using MiteDex.Helper;
using MiteDex.Services;
using MiteDex.ViewModels.UserControls.Menu;

using System.Collections.Generic;

using Xamarin.Forms;

using static MiteDex.Helper.Tools;
using static MiteDex.Helper.MarkupExtensions.AppValues;
using Newtonsoft.Json;
using MiteDex.Helper.TriggerActions;

namespace MiteDex.ViewModels.UserControls.Menu
{
    public class ContactUsVM : BaseViewModel
    {
        public override void GenericAction(object obj)
        {
            if (obj is KeyValuePair<string, string> pair)
                MakePhoneCall(pair.Value);
        }
    }
}
