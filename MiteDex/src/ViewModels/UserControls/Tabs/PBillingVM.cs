/*
 * Billing tab handler that opens a payment receipt when a payment history row is chosen, either by
 * list selection or through GenericAction. The row is matched to a receipt document by position,
 * and the document opens through the parent PolicyCarouselVM.
 */
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Helper.MarkupExtensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System;
using System.Linq;
using MiteDex.Interfaces.Internal;
using MiteDex.Views.TabBilling;

using static MiteDex.Helper.Tools;

namespace MiteDex.ViewModels.UserControls.Tabs
{
    public class PBillingVM : BaseViewModel, IChildViewModel<PolicyCarouselVM>
    {
        public PolicyCarouselVM ParentVM
        {
            get => Get<PolicyCarouselVM>();
            set => Set(value);
        }

        public PaymentHistoryItem SelectedItem
        {
            get => Get<PaymentHistoryItem>();
            set
            {
                Set(value);
                if (value != null)
                {
                    OpenBillItem(value);
                    // Clearing the selection right after opening lets the same row be chosen
                    // again; the nested set takes the null path and stops there.
                    SelectedItem = null;
                }
            }
        }
        public override void GenericAction(object obj)
        {
            if (obj is PaymentHistoryItem paymentHistoryItem)
                OpenBillItem(paymentHistoryItem);
            else
                throw new NotImplementedException($"Please implement case '{obj}' in 'GenericAction'.");
        }

        void OpenBillItem(PaymentHistoryItem paymentHistoryItem)
        {
            if (!paymentHistoryItem.IsEmpty)
            {
                // The index is taken among "Payment" entries in reversed order, and the "Payment
                // Receipt" document at that same index is opened. For example, with three payments
                // the last one in the history gets i = 0 and opens the first receipt. Not found
                // gives i = -1, ElementAtOrDefault returns null, and a null form id is passed on.
                var i = AppValues.Instance.PolicyDetails.PolicyInstance.PaymentSchedule.PaymentHistory.Where(c => c.Description == "Payment").Reverse().IndexOf(paymentHistoryItem);
                EventRec += $"\nSelectedPaymentHistoryItemIndex: {i}";
                ParentVM.OpenDocument("Payment Receipt", AppValues.Instance.PolicyDetails.PolicyInstance?.Documents?.Where(c => c.Description == "Payment Receipt").ElementAtOrDefault(i)?.FormId);
            }
        }
    }
}
