/*
 * Email variant of a notification subscription, adding the address and a promotional-mail flag to
 * the shared settings.
 */
using Xamarin.Forms;

namespace MiteDex.Models.InsuredPortal.Notifications
{
    public class EmailSubscription : CommonSubscriptions
    {
        public override string AutomationId { get; set; } = "ListItem_Email";

        /// <summary>
        /// For a primary entry, the address is followed by a space and the translated L_Primary
        /// text.
        /// </summary>
        public override string DisplayName => IsPrimary ? EmailAddress + " " + Helper.Tools.Translate("L_Primary") : EmailAddress;

        public string EmailAddress { get; set; }

        public bool PromotionalItems { get; set; }

        /// <summary>
        /// Resets this instance in place rather than creating a new one, and returns it; the
        /// address starts empty and promotional mail starts on.
        /// </summary>
        public EmailSubscription GetNewObject()
        {
            SetNewObject();
            EmailAddress = string.Empty;
            PromotionalItems = true;
            return this;
        }

        /// <summary>
        /// The email fields are checked first, then the shared settings through the base
        /// comparison.
        /// </summary>
        public override bool IsSameObject(ViewModels.Menu.Settings.DetailNotificationsVM detailNotificationsVM)
        {
            return detailNotificationsVM.EmailAddress == EmailAddress
                && detailNotificationsVM.PromotionalItems == PromotionalItems
                && base.IsSameObject(detailNotificationsVM);
        }
    }
}
