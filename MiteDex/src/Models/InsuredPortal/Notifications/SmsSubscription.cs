/*
 * SMS subscription: a phone subscription plus the last reminder date and a valid-cell-phone flag.
 */
using System;

namespace MiteDex.Models.InsuredPortal.Notifications
{
    public class SmsSubscription : PhoneSubscription
    {
        public override string AutomationId { get; set; } = "ListItem_SMS";

        public DateTime LastReminderDate { get; set; }

        public bool ValidCellPhone { get; set; }
    }
}
