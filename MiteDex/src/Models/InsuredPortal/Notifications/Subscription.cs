/*
 * A policy's subscription record, holding its user subscriptions.
 */
using System.Collections.Generic;
using System.Linq;

namespace MiteDex.Models.InsuredPortal.Notifications
{
    public class Subscription
    {
        /// <summary>
        /// Null when the list is empty; LINQ's FirstOrDefault throws if the list itself is null.
        /// </summary>
        public UserSubscription FirstOrDefault => UserSubscription.FirstOrDefault();

        public int Id { get; set; }

        public int PolicyId { get; set; }

        public string PolicyNumber { get; set; }

        public IList<UserSubscription> UserSubscription { get; set; }
    }
}
