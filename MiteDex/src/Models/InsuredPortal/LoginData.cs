/*
 * The login result: a token plus an observable list of looked-up policies.
 */
using System.Collections.ObjectModel;

namespace MiteDex.Models.InsuredPortal
{
    public class LoginData
    {
        public string FalconToken { get; set; }
        public ObservableCollection<LookupPolicy> LookupPolicies { get; set; }
    }
}
