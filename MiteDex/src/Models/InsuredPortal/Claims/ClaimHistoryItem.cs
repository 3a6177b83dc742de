/*
 * List row for one past claim, with adjuster, status, loss date and reported date.
 */
using System;
using MiteDex.Interfaces.Internal;

namespace MiteDex.Models.InsuredPortal.Claims
{
    public class ClaimHistoryItem : IListItem
    {
        public virtual string AutomationId { get; set; } = "ListItem_ClaimHistoryItem";

        public string AssignedAdjuster { get; set; }

        public string ClaimNumber { get; set; }

        public string ClaimStatus { get; set; }

        /// <summary>
        /// Dates are ignored: an item counts as empty only when claim number, adjuster and status
        /// are all null or empty.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(ClaimNumber) && string.IsNullOrEmpty(AssignedAdjuster) && string.IsNullOrEmpty(ClaimStatus);

        public DateTime LossDate { get; set; }

        public DateTime ReportedDate { get; set; }
    }
}
