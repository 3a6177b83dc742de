/*
 * Holds the down payment, installment and total amounts as decimals.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class Payment
    {
        public decimal Down { get; set; }
        public decimal Installment { get; set; }
        public decimal Total { get; set; }
    }
}
