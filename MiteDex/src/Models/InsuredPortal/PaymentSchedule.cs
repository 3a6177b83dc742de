/*
 * Summarises a policy's billing: outstanding, endorsement, future and renewal amounts, the current
 * pay plan, the installments, the next installment due and past payments. The two ToShow
 * properties clamp the raw minimum and maximum so that negative values display as zero, while the
 * raw values stay available.
 */
using System.Collections.Generic;

namespace MiteDex.Models.InsuredPortal
{
    public class PaymentSchedule
    {
        public decimal AmountToRenew { get; set; }
        public decimal CurrentOutstandingAmount { get; set; }
        public Payplan CurrentPayPlan { get; set; }
        public Date DueDate { get; set; }
        public decimal EndorsementAmount { get; set; }
        public decimal FuturePremiumAmount { get; set; }
        public List<InstallmentInfo> Installments { get; set; }
        public decimal MaximumAmountDue { get; set; }
        /// <summary>
        /// Returns the raw maximum when it is zero or above; a credit such as -15.00 gives 0.
        /// </summary>
        public decimal MaximumAmountDueToShow
        {
            get
            {
                if (MaximumAmountDue >= 0)
                {
                    return MaximumAmountDue;
                }
                else
                {
                    return 0;
                }
            }
        }
        public decimal MinimumAmountDue { get; set; }
        /// <summary>
        /// Applies the same clamp to the minimum: 20.00 stays 20.00 and -5.00 becomes 0.
        /// </summary>
        public decimal MinimumAmountDueToShow
        {
            get
            {
                if (MinimumAmountDue >= 0)
                {
                    return MinimumAmountDue;
                }
                else
                {
                    return 0;
                }
            }
        }
        public decimal NextInstallmentAmount { get; set; }
        public Date NextInstallmentDue { get; set; }
        public List<PaymentHistoryItem> PaymentHistory { get; set; }
        public bool PaymentMadeToday { get; set; }
        public decimal PriorOutstandingAmount { get; set; }
    }
}
