/*
 * Drives the notification settings list. Init builds a single detail page on the main thread and
 * keeps its view model. Selecting an item, or adding an email or SMS entry, fills that view model
 * and pushes the same page. Until Init has run, selections and add actions do nothing. Adding is
 * refused once the first subscription entry already holds more than two of that kind.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.External;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal.Notifications;
using MiteDex.Services;
using MiteDex.Views.MenuPages.Settings;

namespace MiteDex.ViewModels.Menu.Settings
{
    public class NotificationsVM : BaseViewModel
    {
        private static readonly ILog _Log = LoggerService.GetLog(nameof(NotificationsVM));

        /// <summary>
        /// Created once in Init and reused for every push.
        /// </summary>
        private DetailNotificationsPage _detailNotificationPage;
        private DetailNotificationsVM _detailNotificationVM;
        public const string EMAIL = "Email";
        public const string PHONE = "Automated Voice";
        public const string SMS = "SMS";
        public IComparer SelectedItem
        {
            get => Get<IComparer>();
            set
            {
                // After a non-null item is handled, SelectedItem is reset to null, so the same row
                // can be chosen again. The nested set with null only stores the value.
                Set(value);
                if (value != null)
                {
                    // Empty items, and any selection made before Init finishes, are ignored.
                    if (!value.IsEmpty && _detailNotificationPage != null && _detailNotificationVM != null)
                    {
                        _detailNotificationVM.BuildView(value);
                        Tools.TryPushPage(CurrentPage.Navigation, _detailNotificationPage);
                    }
                    SelectedItem = null;
                }
            }
        }

        #region Constructor

        #endregion Constructor

        #region Life Cycle

        /// <summary>
        /// Called by the page once it is built.
        /// </summary>
        public void Init()
        {
            Tools.TryInvokeOnMainThreadAsync(
                () =>
                {
                    _detailNotificationPage = (DetailNotificationsPage)Tools.PageFactory.GetPage(NavPages.DetailNotificationsPage);
                    _detailNotificationVM = _detailNotificationPage.VM;
                });
        }

        #endregion Life Cycle

        #region Event Triggers

        public override void GenericAction(object obj)
        {
            // Ignored until Init has built the detail page.
            if (_detailNotificationPage == null)
                return;

            switch (obj)
            {
                case EmailSubscription _:
                    var emailUser = AppValues.Instance.Subscription.FirstOrDefault;
                    // A count above 2 means three entries already exist, which is the limit shown
                    // by the 3 in the message.
                    if (emailUser?.EmailSubscriptions?.Count > 2)
                    {
                        Tools.DisplayAlert(Tools.Translate("L_cannot_add_emails", 3), "L_Attention");
                        return;
                    }

                    _detailNotificationVM.BuildView((EmailSubscription)obj);
                    break;

                case SmsSubscription _:
                    var smsUser = AppValues.Instance.Subscription.FirstOrDefault;
                    if (smsUser?.SmsSubscriptions?.Count > 2)
                    {
                        Tools.DisplayAlert(Tools.Translate("L_cannot_add_phone_numbers", 3), "L_Attention");
                        return;
                    }

                    _detailNotificationVM.BuildView((SmsSubscription)obj);
                    break;

                default:
                    // Any other object does nothing and pushes no page.
                    return;
            }

            Tools.TryPushPage(CurrentPage.Navigation, _detailNotificationPage);
        }

        #endregion Event Triggers

        #region Completed Methods

        #endregion Completed Methods

        #region Incomplete Methods

        #endregion Incomplete Methods
    }
}
