/*
 * Per-vehicle rating breakdown: whole-number rates for each coverage and fee, decimal discount
 * values, and the vehicle id the row belongs to.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class VehicleRateMatrix
    {
        /// <summary>
        /// Each discount is kept as its own decimal value, and no member here applies it to the
        /// rates.
        /// </summary>
        public decimal AccidentPreventionDiscount { get; set; }

        public decimal AdvancedPurchaseDiscount { get; set; }

        public decimal AntiTheftDiscount { get; set; }

        public decimal AutoPayDiscount { get; set; }

        /// <summary>
        /// Each coverage rate is stored separately, and no member here adds them together.
        /// </summary>
        public int BIRate { get; set; }

        public int ColRate { get; set; }

        public int CompRate { get; set; }

        public decimal DefensiveDriverDiscount { get; set; }

        public decimal DirectBillDiscount { get; set; }

        public decimal FirstRenewalDiscount { get; set; }

        public decimal HomeownersDiscount { get; set; }

        public int MPRate { get; set; }

        public decimal MulticarDiscount { get; set; }

        public decimal PaidInFullDiscount { get; set; }

        public int PDRate { get; set; }

        public decimal PersistencyDiscount { get; set; }

        public decimal PhotoDiscount { get; set; }

        public int PIPRate { get; set; }

        public int RateTotal { get; set; }

        public int RentalRate { get; set; }

        public int SafetyEquipmentRate { get; set; }

        public decimal SecondRenewalDiscount { get; set; }

        public int TotalRate { get; }

        public int TowingRate { get; set; }

        public decimal TransferDiscount { get; set; }

        public int UIMBIRate { get; set; }

        public int UMBIRate { get; set; }

        public int UMPDRate { get; set; }

        public int VehicleId { get; set; }
    }
}
