/*
 * One payment-history row for lists. Amounts are stored as strings, and the row derives its
 * display text and an emptiness check from them.
 */
using MiteDex.Interfaces.Internal;
using System;

namespace MiteDex.Models.InsuredPortal
{
    public class PaymentHistoryItem : IListItem
    {
        public string Balance { get; set; }
        public string BilledAmount { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Puts "$" in front and removes every hyphen, so "-12.50" becomes "$12.50"; a null
        /// PaidAmount gives just "$".
        /// </summary>
        public string DollarAmount => "$" + PaidAmount?.Replace("-", "");
        public Date DueDate { get; set; }
        /// <summary>
        /// True only when Balance, PaidAmount and Description are all null or empty; BilledAmount
        /// and the dates are ignored.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(Balance) && string.IsNullOrEmpty(PaidAmount) && string.IsNullOrEmpty(Description);
        public string PaidAmount { get; set; }
        public Date TransactionDate { get; set; }
        public string TypeDescription { get; set; }
        public string User { get; set; }
        public string AutomationId { get; set; } = "ListItem_PaymentHistoryItem";
    }
}
