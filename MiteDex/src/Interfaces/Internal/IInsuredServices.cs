/*
 * Declares the insured-portal operations: account login, registration, logout and password reset;
 * email, SMS and phone notification subscriptions; policy lookup, document download and transfer;
 * card and EFT payments; photo uploads; and claims report submission. Every member returns a
 * ServiceResponse, the generic form when data comes back, so callers check one result shape.
 */
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Models.InsuredPortal.Claims;
using MiteDex.Models.InsuredPortal.Notifications;
using MiteDex.Models.Payment;


namespace MiteDex.Interfaces.Internal
{
    public interface IInsuredServices
    {
        /// <summary>
        /// Subscription payloads are typed as object, so the compiler accepts any argument and the
        /// expected shape is left to the implementation.
        /// </summary>
        ServiceResponse DeleteEmail(object emailsubscription);
        ServiceResponse<EmailSubscription> AddOrUpdateEmail(object emailsubscription);
        ServiceResponse DeleteSms(object smsSubscription);
        ServiceResponse<SmsSubscription> AddOrUpdateSms(object smsSubscription);
        ServiceResponse DeletePhone(object phonesubscription);
        ServiceResponse<PhoneSubscription> AddOrUpdatePhone(object phonesubscription);
        ServiceResponse<Subscription> GetNotificationSettings();
        ServiceResponse<LoginData> ResetPassword(string emailAddress, string temporaryPassword, string newPassword);
        ServiceResponse SendResetPasswordEmail(string emailAddress);
        ServiceResponse UploadPhoto(object picture);
        ServiceResponse RemovePhotos(object pictures);
        ServiceResponse RemovePhoto(object picture);
        ServiceResponse MakePayment(string token, string policyNumber, decimal amountToPay, string paymentType, Card creditCard, EFT eFT);
        ServiceResponse LogoutUser();
        ServiceResponse RegisterUser(string username, string password, string policyNumber, string zipCode);
        ServiceResponse<LoginData> LoginUser(string userName, string password);
        /// <summary>
        /// Because sqlRec defaults to null, GetPolicy() can be called with no argument.
        /// </summary>
        ServiceResponse<PolicyDetails> GetPolicy(SqlRec sqlRec = null);
        ServiceResponse<byte[]> GetPolicyDocument(string documentId);
        ServiceResponse<TransferPolicy> AddPolicy(string policyNumber, string zipCode);
        ServiceResponse<string> MakePaymentRequest();
        ServiceResponse<PolicyInstance> MakeCardPayment(string insuranceNumber, decimal amountToPay, Card creditCard);
        /// <summary>
        /// The EFT amount is a string, while card payments take a decimal, so callers format it
        /// themselves.
        /// </summary>
        ServiceResponse<PolicyInstance> MakeEFTPayment(string insuranceNumber, string amountToPay, EFT eft);
        ServiceResponse<string> SubmitClaimsDocument(PreliminaryClaimReportInfo obj);
        ServiceResponse<byte[]> GetClaimsDocument(string claimsReportId);
    }
}
