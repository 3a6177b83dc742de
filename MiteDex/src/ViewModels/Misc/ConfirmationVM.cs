/*
 * Backs the page shown after a payment or claim. POP_PAGE removes the page beneath it and then
 * pops itself, and OPEN_DOCUMENT opens a document chosen by the runtime type of CurrentVM, the
 * view model that pushed this page.
 */
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.ViewModels.TabBilling;
using MiteDex.ViewModels.TabClaims;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace MiteDex.ViewModels.Misc
{
  [SuppressMessage("ReSharper", "PossibleInvalidCastException")]
  public class ConfirmationVM : FormVM
  {
    public string DocumentID { get; set; }

    public object CurrentVM { get => Get<object>(); set => Set(value); }

    public override void StringAction(string str)
    {
      switch (str)
      {
        case "POP_PAGE":
          Tools.TryInvokeOnMainThreadAsync(() =>
          {
            // Removing the entry at Count - 2 before popping skips the form that led here; for a
            // stack of Home, Payment, Confirmation, Payment is removed and the pop lands on Home.
            if (CurrentPage.Navigation.NavigationStack.Count >= 2)
              CurrentPage.Navigation.RemovePage(CurrentPage.Navigation.NavigationStack[CurrentPage.Navigation.NavigationStack.Count - 2]);
            Tools.TryPopPage(CurrentPage.Navigation);
            Tools.EventRec += "\nPopped page";
          });
          break;

        case "OPEN_DOCUMENT":
          if (CurrentVM is PaymentVM)
          {
            // Looked up on each call as the first policy document described "Payment Receipt", or
            // null if there is none; a claim needs DocumentID set beforehand instead.
            DocumentID = AppValues.Instance.PolicyDetails.PolicyInstance?.Documents?.FirstOrDefault(c => c.Description == "Payment Receipt")?.FormId.ToString();
            Tools.OpenPlatformSpecificDocument("Payment Receipt", DocumentID, this);
          }
          else if (CurrentVM is NewClaimVM && !string.IsNullOrEmpty(DocumentID))
          {
            Tools.OpenPlatformSpecificDocument("Claim", DocumentID, this, true);
          }
          break;

        default:
          throw new NotImplementedException($"Please implement case '{str}' for action '{nameof(StringAction)}'.");
      }
    }
  }
}
