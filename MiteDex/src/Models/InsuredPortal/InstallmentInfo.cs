/*
 * One installment in a schedule: its position, amount, amount paid, due date and cancellation
 * date.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class InstallmentInfo
    {
        public decimal Amount { get; set; }
        public Date CancellationDate { get; set; }
        public Date DueDate { get; set; }
        public int Index { get; set; }
        public decimal Paid { get; set; }
    }
}
