/*
 * Base notification-subscription settings shared by the email, phone and SMS types: one flag per
 * notification kind, plus opt-in, language and the owning ids. IsSameObject compares these
 * settings with a DetailNotificationsVM, and subclasses override it to add their own fields.
 * SetNewObject fills in defaults for a fresh subscription from the app's current policy and
 * subscription data.
 */
using System.Collections.Generic;
using MiteDex.Interfaces.Internal;

namespace MiteDex.Models.InsuredPortal.Notifications
{
    public class CommonSubscriptions : IComparer, IListItem
    {
        public virtual string AutomationId { get; set; } = "ListItem_CommonSubscriptions";

        public bool ActiveCancelReminder { get; set; }

        public bool ActiveDeclinedPayment { get; set; }

        public bool ActiveExpiringCard { get; set; }

        public bool ActivePayment { get; set; }

        public bool ActivePaymentConfirmation { get; set; }

        public bool ActivePendingCancel { get; set; }

        /// <summary>
        /// Empty here; the email and phone subclasses override it to show their address or number.
        /// </summary>
        public virtual string DisplayName => "";

        public int Id { get; set; }

        /// <summary>
        /// An object with Id 0 and UserSubscriptionId 0 counts as empty. After SetNewObject it is
        /// no longer empty unless the copied id is also 0.
        /// </summary>
        public bool IsEmpty => Id == 0 && UserSubscriptionId == 0;

        public bool IsPrimary { get; set; }

        public int LanguageType { get; set; }

        public bool OptIn { get; set; }

        public string PolicyNumber { get; set; }

        public int UserSubscriptionId { get; set; }

        /// <summary>
        /// Returns true only when every compared flag, OptIn and LanguageType match the view model.
        /// Id, IsPrimary, PolicyNumber and UserSubscriptionId are not compared.
        /// </summary>
        public virtual bool IsSameObject(ViewModels.Menu.Settings.DetailNotificationsVM detailNotificationsVM)
        {
            return detailNotificationsVM.ActiveCancelReminder == ActiveCancelReminder
                && detailNotificationsVM.ActiveDeclinedPayment == ActiveDeclinedPayment
                && detailNotificationsVM.ActiveExpiringCard == ActiveExpiringCard
                && detailNotificationsVM.ActiveCancelReminder == ActiveCancelReminder
                && detailNotificationsVM.ActivePayment == ActivePayment
                && detailNotificationsVM.ActivePaymentConfirmation == ActivePaymentConfirmation
                && detailNotificationsVM.ActivePendingCancel == ActivePendingCancel
                && detailNotificationsVM.OptIn == OptIn
                && detailNotificationsVM.LanguageType == LanguageType;
        }

        /// <summary>
        /// Turns every notification kind and opt-in on, sets LanguageType to 1 and marks the entry
        /// as not primary; Id is left unchanged. AppValues.Instance.Subscription must hold a
        /// non-null list with at least one UserSubscription, because the id is read from its first
        /// entry. A missing policy only leaves PolicyNumber null.
        /// </summary>
        public void SetNewObject()
        {
            ActiveCancelReminder = true;
            ActiveDeclinedPayment = true;
            ActiveExpiringCard = true;
            ActivePayment = true;
            ActivePaymentConfirmation = true;
            ActivePendingCancel = true;
            IsPrimary = false;
            LanguageType = 1;
            OptIn = true;
            PolicyNumber = Helper.MarkupExtensions.AppValues.Instance.PolicyDetails?.PolicyInstance?.InsuranceNumber;
            UserSubscriptionId = Helper.MarkupExtensions.AppValues.Instance.Subscription.FirstOrDefault.Id;
        }
    }
}
