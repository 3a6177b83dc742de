/*
 * Joins the picker, claim-item and detail contracts and adds submit, insured-object and
 * policy-item flags; VisibilityConverter reads IsInsuredObject.
 */
namespace MiteDex.Interfaces.Internal
{
    public interface IClaimDetail : IPicker, IClaimItem, IDetail
    {
        bool EnableSubmitButton { get; }
        bool IsInsuredObject { get; set; }
        bool IsPolicyItem { get; set; }
        void SetObjectForView();
    }
}
