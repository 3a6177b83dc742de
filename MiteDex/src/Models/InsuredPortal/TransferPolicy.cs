/*
 * Policy-transfer lookup result holding candidate policies, the policy number and the status, with
 * an emptiness check that logs a warning.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace MiteDex.Models.InsuredPortal
{
    using L = Services.LoggerService;
    public class TransferPolicy
    {
        static readonly Interfaces.Internal.ILog _Log = L.GetLog(nameof(TransferPolicy));

        public ObservableCollection<LookupPolicy> LookupPolicies { get; set; }

        public string PolicyNumber { get; set; }

        public string PolicyStatusDesc { get; set; }

        public bool IsEmpty()
        {
            // LookupPolicies must not be null. Either condition alone makes the object empty; for
            // example, two lookup policies with a null number and an empty status still count as
            // empty.
            if (LookupPolicies.Count <= 0 || (string.IsNullOrEmpty(PolicyNumber) && string.IsNullOrEmpty(PolicyStatusDesc)))
            {
                _Log.Warn($"{nameof(TransferPolicy)} obj was empty");
                return true;
            }
            return false;
        }
    }
}
