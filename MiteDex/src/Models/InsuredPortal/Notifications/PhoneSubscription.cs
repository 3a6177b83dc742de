/*
 * Phone variant of a notification subscription, adding the number to the shared settings and to
 * the comparison with DetailNotificationsVM.
 */
namespace MiteDex.Models.InsuredPortal.Notifications
{
    public class PhoneSubscription : CommonSubscriptions
    {
        public override string AutomationId { get; set; } = "ListItem_Phone";

        /// <summary>
        /// A primary number gets a space and the translated L_Primary text appended.
        /// </summary>
        public override string DisplayName => IsPrimary ? PhoneNumber + " " + Helper.Tools.Translate("L_Primary") : PhoneNumber;

        public string PhoneNumber { get; set; }

        /// <summary>
        /// Resets this instance in place with an empty number and returns the same object, not a
        /// copy.
        /// </summary>
        public PhoneSubscription GetNewObject()
        {
            SetNewObject();
            PhoneNumber = string.Empty;
            return this;
        }

        public override bool IsSameObject(ViewModels.Menu.Settings.DetailNotificationsVM detailNotificationsVM)
        {
            return detailNotificationsVM.PhoneNumber == PhoneNumber
                && base.IsSameObject(detailNotificationsVM);
        }
    }
}
