/*
 * Runs a payment form that takes either card or bank-account (EFT) details and keeps
 * EnableSubmitButton current by notifying it from most field setters. On MAKE_PAYMENT_NOW, the
 * amount is checked against the policy's payment schedule, and the payment then runs on a
 * background task. The card path requests a session value from InsuredPortalService, saves the
 * card with OneIncService to get a token and card type, and then submits the card payment. The EFT
 * path first requires the confirmation fields to match. A non-null policy response replaces the
 * app-wide policy data and pushes the pre-built confirmation page, handing it this instance as
 * CurrentVM.
 */
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Models.Payment.OneInc;
using MiteDex.Services;
using MiteDex.Views.Misc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using MiteDex.Models.Payment;
using System.Text.RegularExpressions;

namespace MiteDex.ViewModels.TabBilling
{
  [SuppressMessage("ReSharper", "UnassignedField.Global")]
  public class PaymentVM : FormVM
  {
    /// <summary>
    /// Static and shared by every instance, so it must be assigned before any card payment reaches
    /// SaveCardOnOneInc.
    /// </summary>
    public static IOneIncServices OneIncService { get; internal set; }

    /// <summary>
    /// The key of SelectedPaymentType is compared against these in its setter and in
    /// RunPaymentAction.
    /// </summary>
    public const string CHECKING = "Checking";
    public const string CHECKING_SAVING = "Checking/Savings Account";
    public const string CREDIT_CARD = "Credit Card";
    public const string SAVINGS = "Savings";

    /// <summary>
    /// Each key is one of the constants above and each value is the translated label; the first
    /// entry is the default selection.
    /// </summary>
    public List<KeyValuePair<string, string>> PaymentTypes { get; set; } = new List<KeyValuePair<string, string>>()
    {
      new KeyValuePair<string, string>(CREDIT_CARD, Tools.Translate("L_Credit_card")),
      new KeyValuePair<string, string>(CHECKING_SAVING, Tools.Translate("L_Checking_Savings_Account"))
    };

    public List<string> YearPickerItems { get; set; }

    /// <summary>
    /// Defaults to null, not "", which is why EnableSubmitButton reads it with ?.Trim().
    /// </summary>
    public string SelectedExpirationMonth { get => Get<string>(null); set { if (Set(value)) Notify(nameof(EnableSubmitButton)); } }

    public string SelectedExpirationYear { get => Get<string>(null); set { if (Set(value)) Notify(nameof(EnableSubmitButton)); } }

    public List<KeyValuePair<int, string>> BankAccountTypes { get; set; } = new List<KeyValuePair<int, string>>()
    {
      new KeyValuePair<int, string>(1, Tools.Translate("L_Checking")), //Checking
      new KeyValuePair<int, string>(2, Tools.Translate("L_Savings")) //Savings
    };

    /// <summary>
    /// Defaults to the first bank type (key 1); the key is sent as AccountType in
    /// PaymentAction_EFT.
    /// </summary>
    public KeyValuePair<int, string> EFTType { get => Get(BankAccountTypes[0]); set => Set(value); }

    public string ConfirmAccountNumber { get => Get(""); set { if (Set(value)) Notify(nameof(EnableSubmitButton)); } }

    public string ConfirmRoutingNumber { get => Get(""); set { if (Set(value)) Notify(nameof(EnableSubmitButton)); } }

    public string BillingZipCode { get => Get(""); set { if (Set(value)) Notify(nameof(EnableSubmitButton)); } }

    public string Card_AccountHolderName { get => Get(""); set { if (Set(value)) Notify(nameof(EnableSubmitButton)); } }

    public string Card_AccountNumber { get => Get(""); set { if (Set(value)) Notify(nameof(EnableSubmitButton)); } }

    public KeyValuePair<string, string> SelectedPaymentType
    {
      get => Get(PaymentTypes[0]);
      // Switching payment types wipes the holder, account, routing and expiry fields so values
      // from one form do not carry into the other; BillingZipCode and the amount are kept.
      set { if (Set(value)) { CreditCardView = value.Key == CREDIT_CARD; ClearPaymentTypeObjects(); } }
    }

    public bool CreditCardView { get => Get(true); set { if (Set(value)) Notify(nameof(EnableSubmitButton)); } }

    /// <summary>
    /// Min or Max loads the schedule amount, and any other choice sets FinalPayment to 0 until
    /// OtherAmount is next changed.
    /// </summary>
    public PaymentAmount SelectedRadioButton { get => Get(PaymentAmount.Min); set { if (Set(value)) FinalPayment = GetFinalPaymentAmount(value); } }

    /// <summary>
    /// The default is read from AppValues on first access, so the policy instance and its payment
    /// schedule must already be loaded.
    /// </summary>
    public decimal FinalPayment { get => Get(AppValues.Instance.PolicyDetails.PolicyInstance.PaymentSchedule.MinimumAmountDue); set { if (Set(value)) Notify(nameof(EnableSubmitButton)); } }

    public string OtherAmount
    {
      get => Get("");
      set
      {
        // Rejected input is never stored; the validator re-notifies OtherAmount so the bound entry
        // shows the previous value again.
        if (!IsValidateOtherAmount(value)) return;
        if (Set(value))
        {
          Notify(nameof(EnableSubmitButton));
          if (SelectedRadioButton == PaymentAmount.Other) FinalPayment = Tools.ToDecimal(value);
        }
      }
    }

    public string RoutingNumber { get => Get(""); set { if (Set(value)) Notify(nameof(EnableSubmitButton)); } }

    private ConfirmationPage _confirmationPage;

    public override bool EnableSubmitButton
    {
      get
      {
        // Both paths need a positive amount and a non-blank holder name and account number.
        bool enable = FinalPayment > 0 && !string.IsNullOrEmpty(Card_AccountHolderName.Trim()) && !string.IsNullOrEmpty(Card_AccountNumber.Trim());

        if (CreditCardView)
        {
          // For a card, the number needs at least 12 characters and the zip code exactly 5,
          // counted before trimming.
          return (enable && Card_AccountNumber.Count() >= 12 && !string.IsNullOrEmpty(SelectedExpirationMonth?.Trim()) && !string.IsNullOrEmpty(SelectedExpirationYear?.Trim()) &&
            !string.IsNullOrEmpty(BillingZipCode.Trim()) && BillingZipCode.Count() == 5);
        }
        else
        {
          // For a bank account, only non-blank values are required here; whether the confirmation
          // fields match is checked at submit time in ConfirmDetails.
          return (enable && !string.IsNullOrEmpty(RoutingNumber.Trim()) && !string.IsNullOrEmpty(ConfirmRoutingNumber.Trim()) && !string.IsNullOrEmpty(ConfirmAccountNumber.Trim()));
        }
      }
    }

    public PaymentVM()
    {
      YearPickerItems = CreateYears(DateTime.Now.Year);

      // The confirmation page is built asynchronously on the main thread, so _confirmationPage can
      // still be null later; OpenConfirmationPage handles that case.
      Tools.TryInvokeOnMainThreadAsync(() => _confirmationPage = (ConfirmationPage)Tools.PageFactory.GetPage(NavPages.ConfirmationPage));
    }

    public override void GenericAction(object obj)
    {
      // Only opens the picker when the policy allows electronic payments.
      if (obj is Picker picker && AppValues.Instance.PolicyDetails.PolicyInstance.AllowElectronicPayments)
        picker.Focus();
    }

    public override async Task StringActionAsync(string str)
    {
      switch (str)
      {
        case "MAKE_PAYMENT_NOW":
          // Validation alerts run on the calling thread; only the service calls move to a
          // background task.
          if (AllowPayment())
            await Task.Run(RunPaymentAction).ConfigureAwait(false);
          break;
        case "CANCEL":
          // The page is popped only if the user confirms the cancel.
          if (await Tools.PerformCancel().ConfigureAwait(false))
            Tools.TryPopPage(CurrentPage.Navigation);
          break;
        default:
          throw new NotImplementedException($"Please implement case '{str}' for action '{nameof(StringActionAsync)}'.");
      }
    }

    #region Helper methods

    /// <summary>
    /// Static, so it is filled once per process by the first instance and reused afterwards: the
    /// current year Y through Y + 16, 17 entries.
    /// </summary>
    public static List<string> yearsList = new List<string>();
    private List<string> CreateYears(int year)
    {
      if (yearsList.Count == 0)
      {
        for (int i = year; i < (year + 17); i++)
        {
          yearsList.Add(i.ToString());
        }
      }
      return yearsList;
    }

    /// <summary>
    /// Checks a keystroke-level edit. For example, "12.5" passes, "12." passes so the dot can be
    /// typed, "12.345" fails with more than two decimals, "12.3." fails with a second dot, ".5"
    /// fails with a leading dot, "0" fails while the field is empty, and "" passes so the field can
    /// be cleared.
    /// </summary>
    private bool IsValidateOtherAmount(string value)
    {
      int dotIndex = value.IndexOf(".");
      if (dotIndex > 0)
      {
        string decimals = value.Substring(dotIndex);
        // The && binds before ||, so this rejects either a trailing second dot or a dot followed
        // by more than two characters.
        if (decimals.Length > 1 && decimals.Last() == '.' || decimals.Count() > 3)
        {
          Notify(nameof(OtherAmount));
          return false;
        }
      }
      if (dotIndex == 0 || value == "0" && (OtherAmount == ""))
      {
        Notify(nameof(OtherAmount));
        return false;
      }
      // Any character other than a digit, '.' or '$' is rejected.
      if (Regex.IsMatch(value, "[^0-9.$]"))
      {
        Notify(nameof(OtherAmount));
        return false;
      }
      return true;
    }

    private decimal GetFinalPaymentAmount(PaymentAmount value)
    {
      return value switch
      {
        PaymentAmount.Min => Tools.With(AppValues.Instance.PolicyDetails.PolicyInstance.PaymentSchedule.MinimumAmountDue, x => OtherAmount = ""),
        PaymentAmount.Max => Tools.With(AppValues.Instance.PolicyDetails.PolicyInstance.PaymentSchedule.MaximumAmountDue, x => OtherAmount = ""),
        _ => 0,
      };
    }

    /// <summary>
    /// Each setter notifies EnableSubmitButton. The expiry fields become "" rather than null, so a
    /// card payment after a switch needs them to be picked again before they parse.
    /// </summary>
    private void ClearPaymentTypeObjects()
    {
      Card_AccountHolderName = string.Empty;
      Card_AccountNumber = string.Empty;
      ConfirmAccountNumber = string.Empty;
      RoutingNumber = string.Empty;
      ConfirmRoutingNumber = string.Empty;
      SelectedExpirationMonth = string.Empty;
      SelectedExpirationYear = string.Empty;
    }

    /// <summary>
    /// The checks run in order, and the first that fails shows its alert and stops. With a minimum
    /// of 0, a maximum of 50 and an amount of 0.50, the "at least $1" alert is shown. With a
    /// minimum of 20 and an amount of 10, the alert names $20.
    /// </summary>
    private bool AllowPayment()
    {
      static void ShowAlert(string res) => Tools.DisplayAlert(Tools.Translate(res), "L_Attention", "L_OK");

      PaymentSchedule ps = AppValues.Instance.PolicyDetails.PolicyInstance.PaymentSchedule;

      if (ps.MaximumAmountDue <= 0)
      {
        ShowAlert("L_There_are_no_payments");
        return false;
      }
      if (ps.MaximumAmountDue > 0 && FinalPayment > ps.MaximumAmountDue)
      {
        ShowAlert("L_Payment_cannot_exceed_maximum_amount");
        return false;
      }
      if (ps.MinimumAmountDue == 0 && FinalPayment < 1)
      {
        ShowAlert("L_Payment_at_least_$1");
        return false;
      }
      if (ps.MinimumAmountDue > 0 && FinalPayment < ps.MinimumAmountDue)
      {
        Tools.DisplayAlert($"{Tools.Translate("L_Payment_at_least")} ${Tools.ConvertDecimalToString(ps.MinimumAmountDue)}.", "L_Attention", "L_OK");
        return false;
      }
      if (FinalPayment <= 0)
      {
        ShowAlert("L_Enter_valid_payment");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Runs on a background task. If the expiry month or year does not parse as an integer, no card
    /// call is made.
    /// </summary>
    private void RunPaymentAction()
    {
      Tools.EventRec += $"\nSelectedPaymentType: {SelectedPaymentType.Key}";
      switch (SelectedPaymentType.Key)
      {
        case CREDIT_CARD:
          if (int.TryParse(SelectedExpirationMonth, out int expMonth) &&
              int.TryParse(SelectedExpirationYear, out int expYear))
          {
            PaymentAction_Card(expMonth, expYear);
          }
          break;

        case CHECKING_SAVING:
          if (ConfirmDetails())
            PaymentAction_EFT();
          break;
      }
    }

    /// <summary>
    /// Each step returns early on a null result. The value from MakePaymentRequest becomes the
    /// session key for saving the card. SaveCardOnOneInc must run before the Card is built, because
    /// it sets _cardType.
    /// </summary>
    private void PaymentAction_Card(int expMonth, int expYear)
    {
      Tools.EventRec += $"\nPaymentAction_Card";
      string result = CallService(() => InsuredPortalService.MakePaymentRequest(),
        error: Tools.Translate("L_Payment_could_not_be_made"),
        logMsg: "Payment could not be made.");

      if (result == null) return;
      Tools.EventRec += $"\nRequest IP token";

      string oneIncToken = SaveCardOnOneInc(expMonth, expYear, result);
      if (oneIncToken == null) return;
      Tools.EventRec += $"\nSave Card";
      PolicyInstance response = CallService(() => InsuredPortalService.MakeCardPayment(AppValues.Instance.PolicyDetails?.PolicyInstance?.InsuranceNumber, FinalPayment, new Card()
      {
        CardholderName = Card_AccountHolderName,
        CardType = _cardType,
        ExpirationMonth = expMonth,
        ExpirationYear = expYear,
        Token = oneIncToken,
        Last4 = oneIncToken?.Substring(oneIncToken.Length - 4)
      }), successAction: () => _Log.Info(null, null, "CC Payment Completed."));

      Tools.EventRec += $"\nMake payment on IP";
      UpdatePolicy(response);
    }

    /// <summary>
    /// Card_AccountHolderName and Card_AccountNumber also hold the bank-account holder and number;
    /// the amount is sent as a formatted string.
    /// </summary>
    private void PaymentAction_EFT()
    {
      Tools.EventRec += $"\nPaymentAction_EFT";
      string amount = Tools.ConvertDecimalToString(FinalPayment);
      _Log.Info($"EFT payment amount: {amount}");
      PolicyInstance response = CallService(() => InsuredPortalService.MakeEFTPayment(AppValues.Instance.PolicyDetails?.PolicyInstance?.InsuranceNumber, amount,
                                            new EFT() { AccountHolderName = Card_AccountHolderName, AccountNumber = Card_AccountNumber, AccountType = EFTType.Key, RoutingNumber = RoutingNumber }),
                                            successAction: () => _Log.Info(null, null, "EFT Payment Completed."));

      UpdatePolicy(response);
    }

    private string _cardType = "";
    /// <summary>
    /// Needs both Token and BaseCardType in the reply. If either is missing or the token is null,
    /// it alerts and returns null; a null reply returns null without a further alert here.
    /// </summary>
    private string SaveCardOnOneInc(int expMonth, int expYear, string token)
    {
      Dict dict = CallService(() => OneIncService.SaveCard(new OneInc(new OneInCC()
      {
          Number = Card_AccountNumber,
          ExpirationMonth = expMonth,
          ExpirationYear = expYear,
          Name = Card_AccountHolderName,
          PortalOneSessionKey = token,
          Zip = BillingZipCode
      })), error: Tools.Translate(key: "L_Please_check_the_details"),
                logMsg: "Please check the details that you have entered.");

      if (dict != null)
      {
        string genericError = Tools.Translate("L_Error_Service_not_responding");
        if (dict.TryGetValue("Token", out var cardToken)
            && dict.TryGetValue("BaseCardType", out var cardType))
        {
          if (cardToken == null)
          {
            Tools.DisplayAlert(genericError, "L_Attention");
            _Log.Warn("Payment token from OneInc was null.");
            return null;
          }
          _cardType = cardType.ToString();
          return cardToken.ToString();
        }
        else
          Tools.DisplayAlert(genericError, "L_Attention");
      }
      return null;
    }

    private void UpdatePolicy(PolicyInstance policyInstance)
    {
      Tools.EventRec += "\nUpdatePolicy";
      // A null response with hasError set forces a logout; a null response without hasError does
      // nothing.
      if (policyInstance == null && hasError)
      {
        TrackError("The 'PolicyInstance' in the response was null", forceLogout: true);
        return;
      }

      if (policyInstance != null)
      {
        // Static fields are cleared before the new policy is stored in AppValues; a failure while
        // opening the confirmation page forces a logout.
        Tools.ClearStaticFields();

        AppValues.Instance.Update(policyInstance);
        try
        {
          OpenConfirmationPage();
        }
        catch (Exception ex)
        {
          TrackError($"Error while opening Confirmation Page", forceLogout: true, ex: ex);
        }
      }
    }

    /// <summary>
    /// Always logs the message; it logs out only when forceLogout is true.
    /// </summary>
    private void TrackError(string message, bool forceLogout = false, Exception ex = null)
    {
      const string supportMessage = "An error has occured. Please contact support at TechnicalSupport@insurer.example";
      if (forceLogout) Tools.DoLogout(message: "L_Error_Contact_Falcon");
      _Log.Error($"Forced Logout; Reason: {message}; PaymentType: {SelectedPaymentType.Key}", msg: supportMessage, ex: ex);
    }

    private void OpenConfirmationPage()
    {
      Tools.EventRec += "\nOpenConfirmationPage";
      // If the page was never built, the payment page is popped without a logout.
      if (_confirmationPage == null)
      {
        TrackError("ConfirmationPage was null. Popped the page out.");
        Tools.TryPopPage(CurrentPage.Navigation);
        return;
      }

      // Lets ConfirmationVM see a PaymentVM and open the payment receipt.
      _confirmationPage.VM.CurrentVM = this;
      Tools.TryPushPage(CurrentPage.Navigation, _confirmationPage);
      Tools.EventRec += "\nPushed page";
    }

    private bool ConfirmDetails()
    {
      // Exact string comparison, so a trailing space counts as a mismatch; when both fields
      // differ, one combined alert is shown.
      bool hasRoutNumMismatch = (RoutingNumber != ConfirmRoutingNumber);
      bool hasAccNumMismatch = (Card_AccountNumber != ConfirmAccountNumber);
      if (hasRoutNumMismatch && hasAccNumMismatch)
      {
        Tools.DisplayAlert(Tools.Translate("L_Routing_acc_nums_mismatch"), "L_Attention");
        return false;
      }
      else if (hasRoutNumMismatch)
      {
        Tools.DisplayAlert(Tools.Translate("L_Routing_num_mismatch"), "L_Attention");
        return false;
      }
      else if (hasAccNumMismatch)
      {
        Tools.DisplayAlert(Tools.Translate("L_Acc_num_mismatch"), "L_Attention");
        return false;
      }
      return true;
    }
    #endregion

    private static readonly ILog _Log = LoggerService.GetLog("PaymentVM");
  }
}
