/*
 * One user's subscription entry, grouping email, phone and SMS subscriptions with an active flag.
 */
using System.Collections.Generic;

namespace MiteDex.Models.InsuredPortal.Notifications
{
    public class UserSubscription
    {
        /// <summary>
        /// All three lists start empty, so they can be iterated without a null check unless
        /// replaced with null.
        /// </summary>
        public IList<EmailSubscription> EmailSubscriptions { get; set; } = new List<EmailSubscription>();

        public string EmailAddress { get; set; }

        public int Id { get; set; }

        public bool IsActive { get; set; }

        public IList<PhoneSubscription> PhoneSubscriptions { get; set; } = new List<PhoneSubscription>();

        public IList<SmsSubscription> SmsSubscriptions { get; set; } = new List<SmsSubscription>();

        public int SubscriptionId { get; set; } 
    }
}
