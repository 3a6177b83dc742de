/*
 * Holds shared app state: the current policy details, lookup policies, subscription and a list of
 * state names, and raises PropertyChanged so bound views refresh. Each Update overload replaces
 * one piece of state and then notifies. Notify() passes a null property name, which data binding
 * takes as every property having changed. UserEmail and PolicyNumber are static, so they sit
 * outside the instance's change events. Instance is a shared object, but the public constructor
 * still allows separate copies.
 */
using System;
using MiteDex.Enums;
using MiteDex.Services;
using MiteDex.Interfaces.Internal;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MiteDex.Models.InsuredPortal;
using MiteDex.Models.InsuredPortal.Notifications;

namespace MiteDex.Helper.MarkupExtensions
{
    public class AppValues : System.ComponentModel.INotifyPropertyChanged
    {
        static readonly ILog _Log = LoggerService.GetLog(nameof(AppValues));

        public AppValues() { }

        public static AppValues Instance { get; } = new AppValues();

        public static string UserEmail { get; set; } 

        public static string PolicyNumber { get; set; }

        public ObservableCollection<LookupPolicy> LookupPolicies { get; set; } = new ObservableCollection<LookupPolicy>();

        /// <summary>
        /// Built once per instance from every States value except the default and NotApplicable,
        /// each turned into its friendly full name.
        /// </summary>
        public IList<string> States { get; set; } = System.Enum.GetValues(typeof(States)).Cast<States>().Where(c => c != default(States) && c != MiteDex.Enums.States.NotApplicable).Select(c => c.ToFriendlyFullName()).ToList();

        public PolicyDetails PolicyDetails { get; set; }

        public Subscription Subscription { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void AddLookupPolicy(LookupPolicy lookupPolicy) => LookupPolicies.Add(lookupPolicy);

        public void Notify() => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(null));

        public void Notify(string propertyName) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        public void Update(PolicyDetails policyDetails)
        {
            try
            {
                PolicyDetails = policyDetails;
                // Becomes null when either policyDetails or its PolicyInstance is null.
                PolicyNumber = policyDetails?.PolicyInstance?.InsuranceNumber;
                Notify();
            }
            catch (System.Exception e)
            {
                _Log.Error("Update PolicyDetails", null, null, e, "Update");
            }
        }

        public void Update(ObservableCollection<LookupPolicy> lookupPolicies)
        {
            LookupPolicies = lookupPolicies;
            Notify();
        }

        public void Update(PolicyInstance policyInstance)
        {
            try
            {
                // PolicyDetails must already be set. Otherwise the null dereference is caught and
                // logged, and no notification is raised.
                PolicyDetails.PolicyInstance = policyInstance;
                Notify();
            }
            catch (System.Exception e)
            {
                _Log.Error("Update PolicyInstance", null, null, e, "Update");
            }
        }

        public void Update(Subscription subscription)
        {
            Subscription = subscription;
            // When FirstOrDefault is null, the stored subscription is swapped for a copy with the
            // same Id, PolicyId and PolicyNumber. The copy holds one UserSubscription whose
            // SubscriptionId equals that Id.
            if (subscription.FirstOrDefault == null)
            {
                Subscription = new Subscription{
                    Id = subscription.Id,
                    PolicyId = subscription.PolicyId,
                    PolicyNumber = subscription.PolicyNumber,
                    UserSubscription = new List<UserSubscription>{
                        new UserSubscription{SubscriptionId = subscription.Id}
                    }
                };
            }
            UpdateSubscriptions();
        }

        /// <summary>
        /// Raises a change for Subscription alone, unlike Notify(), which refreshes every binding.
        /// </summary>
        internal void UpdateSubscriptions() => Notify(nameof(Subscription));
    }
}
