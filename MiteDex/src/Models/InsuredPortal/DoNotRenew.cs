/*
 * Records a do-not-renew flag together with its effective date and transaction reason.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class DoNotRenew
    {
        public Date EffectiveDate { get; set; }
        public string TransReason { get; set; }
        public bool Value { get; set; }
    }
}
