/*
 * Describes a pay plan: its down-payment percent and number of payments, the premium and each fee
 * split into down, installment and total, and untyped plan and recurring-payment kinds.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class Payplan
    {
        public Payment ABTPAFee { get; set; }
        public Payment AgencyFee { get; set; }
        public decimal DownpaymentPercent { get; set; }
        public int NumberOfPayments { get; set; }
        public object PayPlanType { get; set; }
        public Payment PolicyFee { get; set; }
        public Payment Premium { get; set; }
        public object ReoccurringPaymentType { get; set; }
        public Payment SR22Fee { get; set; }
        public Payment TheftProtectionFee { get; set; }
        public Payment TotalFees { get; set; }
    }
}
