/*
 * Handles the two string commands sent from the agent details view. "OpenMaps" opens the device
 * map app at the agency's address placemark, labelled with the agency name. "CallAgent" dials the
 * agency's work phone. Both read the agency record from the shared AppValues instance. Any other
 * command string is ignored.
 */
using System;
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using Xamarin.Essentials;
using MarkupExtensions = MiteDex.Helper.MarkupExtensions;

namespace MiteDex.ViewModels.TabDetails
{
    public class AgentVM : BaseViewModel
    {
        public override void StringAction(string str)
        {
            switch (str)
            {
                case "OpenMaps":
                    OpenAgentAddressInMaps();
                    break;
                case "CallAgent":
                    // Each link in the chain is null-conditional, so a missing policy, agency,
                    // phone or number yields null, and that null is passed to MakePhoneCall
                    // unchanged.
                    Tools.MakePhoneCall(MarkupExtensions.AppValues.Instance?.PolicyDetails?.PolicyInstance?.AgencyInfo?.WorkPhone?.FullNumber);
                    break;
            }
        }
        


        private void OpenAgentAddressInMaps()
        {
            try
            {
                // This chain has no null checks, so a missing policy, agency or address throws
                // here and the catch below logs it.
                var options = new MapLaunchOptions { Name = MarkupExtensions.AppValues.Instance.PolicyDetails.PolicyInstance.AgencyInfo.Name, NavigationMode = NavigationMode.None };
                Map.OpenAsync(MarkupExtensions.AppValues.Instance.PolicyDetails.PolicyInstance.AgencyInfo.Address.Placemark, options);
            }
            catch (Exception ex)
            {
                _Log.Error( "Open map failed", null, null, ex);
            }
        }
        private static readonly ILog _Log = LoggerService.GetLog("AgentVM");

    }
}
