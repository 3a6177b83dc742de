/*
 * Holds one insurance policy's data as plain settable properties, plus six status strings and one
 * computed list. The only logic is the declarations getter. It asks the helper tools for
 * declaration form ids and maps each form's text through GetEffective. It reads no field of the
 * instance, so its result does not depend on which policy it is called on. Properties typed Enum,
 * object or object[] have no fixed shape here, so code that reads them must check the runtime
 * type.
 */
using System.Collections.Generic;
using System.Linq;

namespace MiteDex.Models.InsuredPortal
{
    /// <summary>
    /// Policy as returned by the insured portal service. The status constants are the display
    /// strings the status is compared against; many fields are typed as Enum or object, so
    /// their concrete values are not fixed here.
    /// </summary>
    public class PolicyInstance
    {
        /// <summary>
        /// Policy Instance Statuses:
        /// </summary>
        public const string ACTIVE = "Active";
        /// <summary>
        /// The compound statuses are separate strings, so an exact comparison with ACTIVE matches
        /// neither ACTIVE_RENEW nor CANCEL_PENDING.
        /// </summary>
        public const string ACTIVE_RENEW = "Active/Renew";
        public const string CANCEL_PENDING = "Cancel Pending";
        public const string CANCELED = "Canceled";
        public const string CANCELED_REINSTATE = "Canceled/Reinstate";
        public const string EXPIRED = "Expired";

        public string AgencyCode { get; set; }

        /// <summary>
        /// Decimal keeps fee amounts exact, so cents are not rounded the way a binary floating type
        /// would round them.
        /// </summary>
        public decimal AgencyFee { get; set; }

        public AgencyInfo AgencyInfo { get; set; }

        public bool AllowElectronicPayments { get; set; }

        public object[] Attachments { get; set; }

        public Enum BILimit { get; set; }

        public Enum BillingType { get; set; }

        public Date CancellationDate { get; set; }

        public Phone CellPhone { get; set; }

        public List<Claims.ClaimHistoryItem> ClaimHistory { get; set; }

        public object CreditCardRecurring { get; set; }

        public Enum CurrentPolicyStatus { get; set; }

        public bool DirectBillDiscount { get; set; }

        public List<Document> Documents { get; set; }

        public bool DoNotReinstate { get; set; }

        public DoNotRenew DoNotRenew { get; set; }

        public List<Driver> Drivers { get; set; }

        public Date EffectiveDate { get; set; }

        public object EftRecurring { get; set; }

        public EmailAddress EmailAddress { get; set; }

        public Document[] ESignableDocuments { get; set; }

        public ESignaturePackage ESignaturePackage { get; set; }

        public Date ExpirationDate { get; set; }

        public Address GarageAddress { get; set; }

        /// <summary>
        /// Any failure in the lookup, or a false return, yields an empty list, so callers never see
        /// null or an exception from this getter.
        /// </summary>
        public List<string> GetPolicyDeclarationsWithEffectiveDates
        {
            // Recomputed on every read, calling into the helper tools each time, so repeated
            // access or data binding repeats the whole lookup.
            get
            {
                try
                {
                    // The out dictionary is used only when the call returns true; on false the
                    // code falls through to the empty list below.
                    if (Helper.Tools.GetDeclarationFormIds(out Dictionary<int, string> declarationForms))
                    {
                        // One entry per declaration form id, in the dictionary's enumeration
                        // order.
                        return declarationForms.Select(doc => Helper.Tools.GetEffective(doc.Value)).ToList();
                    }
                }
                catch (System.Exception) { }
                // Reached both on a false return and after any caught exception. Both this path
                // and the mapped path return a new list, so a caller may change it without
                // affecting later reads.
                return new List<string>();
            }
        }

        public bool HomeownersDiscount { get; set; }

        public Phone HomePhone { get; set; }

        public int Id { get; set; }

        public string InsuranceNumber { get; set; }

        public bool IPReinstateAllowed { get; set; }

        public bool IPRenewAllowed { get; set; }

        public Address MailingAddress { get; set; }

        public Metadata Metadata { get; set; }

        public Enum MPLimit { get; set; }

        public string Notes { get; set; }

        public bool PaymentAllowed { get; set; }

        public PaymentSchedule PaymentSchedule { get; set; }

        public Enum PayPlanType { get; set; }

        public Enum PDLimit { get; set; }

        public Enum PIPLimit { get; set; }

        public object PolicyFinanceCompany { get; set; }

        public List<PolicyHistory> PolicyHistory { get; set; }

        public int PolicyImageNum { get; set; }

        public Enum PolicyStatus { get; set; }

        public List<PolicyTask> PolicyTasks { get; set; }

        public Enum PolicyType { get; set; }

        public List<object> Quotes { get; set; }

        public Enum QuoteSource { get; set; }

        public List<VehicleRateMatrix> RateMatrix { get; set; }

        public int RatingVersionId { get; set; }

        public bool ReceiveElectronicDocuments { get; set; }

        public bool ReinstateAllowed { get; set; }

        public bool RenewAllowed { get; set; }

        public int RenewalVersionId { get; set; }

        public Enum ReoccurringPaymentType { get; set; }

        /// <summary>
        /// Nullable, so "not answered" stays distinct from false.
        /// </summary>
        public bool? RequiredDocumentsSigned { get; set; }

        /// <summary>
        /// Paired with RequiredDocumentsSigned, but the two are set independently, so nothing here
        /// keeps the time consistent with the answer.
        /// </summary>
        public Date RequiredDocumentsSignedTime { get; set; }

        public bool RewriteAllowed { get; set; }

        public bool SR22PayPlan { get; set; }

        public Enum State { get; set; }

        public Enum TermLength { get; set; }

        public Date TransactionEffectiveDate { get; set; }

        public object TransferDiscount { get; set; }

        public Enum UIMBILimit { get; set; }

        public Enum UMBILimit { get; set; }

        public UnderwritingQuestionResponses UnderwritingQuestionResponses { get; set; }

        public List<Vehicle> Vehicles { get; set; }

        public int VersionId { get; set; }

        public List<Document> WetSignableDocuments { get; set; }

        public bool WorkLossBenefitsWaiver { get; set; }

        public Phone WorkPhone { get; set; }
    }
}
