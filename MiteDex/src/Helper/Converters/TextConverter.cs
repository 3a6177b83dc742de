/*
 * Converts bound values into display strings for Xamarin.Forms bindings, with the binding's
 * converter parameter choosing which text to produce. Convert sends a string parameter to
 * ConvertParamString, which picks a helper by the runtime type of the value. It sends a Combobox
 * parameter to a placeholder check and returns the value untouched in every other case. Most
 * helpers turn fixed keys into localized text through Tools.Translate, and the billing and vehicle
 * helpers read the current policy from AppValues.Instance. Two static counters are shared by every
 * converter instance and move forward on each call, so the order in which bindings are evaluated
 * decides which tab gets which icon and name.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Globalization;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using MiteDex.Enums;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Models.InsuredPortal;
using MiteDex.ViewModels.TabClaims;
using ListVM = MiteDex.ViewModels.TabClaims.ListVM;
using MiteDex.ViewModels.TabBilling;
using MiteDex.Models.InsuredPortal.Notifications;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using Type = System.Type;

namespace MiteDex.Helper.Converters
{
    public class TextConverter : IValueConverter
    {
        /// <summary>
        /// Used only by GetRenewNote, to record the exceptions it swallows.
        /// </summary>
        private static readonly ILog _Log = LoggerService.GetLog("TextConverter");
        /// <summary>
        /// This static initializer runs when the type is first used, so Application.Current must
        /// already be set by then or type initialization throws.
        /// </summary>
        private static readonly ResourceDictionary _Resources = Application.Current.Resources;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A parameter that is neither a string nor a Combobox, including null, returns the
            // value exactly as it was bound.
            return parameter is string paramString ? ConvertParamString(value, paramString) :
                   parameter is Combobox combobox ? ConvertComboboxToString(value, combobox) :
                   value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // There is no reverse mapping: a two-way binding gets the displayed value back
            // unchanged, not the source value.
            return value;
        }

        #region "GetRenewNote"
        /// <summary>
        /// Builds the renewal note from the minimum amount due and the ordinal due date, and on the
        /// payment page it adds a line for the future installments. The due date is read from
        /// policyInstance.PaymentSchedule, not from the paymentSchedule argument. SetPolicyNote
        /// passes the same schedule for both. Callers can supply a different label, as the Expired
        /// case does.
        /// </summary>
        private static string GetRenewNote(PolicyInstance policyInstance, PaymentSchedule paymentSchedule, bool paymentPage, string label = "L_Note_Make_payment_policy_renew")
        {
            try
            {
                var futurePayment = "";
                if (paymentPage)
                {
                    // The installment being paid now is excluded. Example: NumberOfPayments 4
                    // gives 3, and with MaximumAmountDue 400 and MinimumAmountDue 100 each future
                    // installment reads (400 - 100) / 3 = 100. The check for more than 1 skips the
                    // line for two or fewer payments and also prevents dividing by zero when
                    // NumberOfPayments is 1.
                    var noOfPayments = (paymentSchedule.CurrentPayPlan.NumberOfPayments - 1);
                    if (noOfPayments > 1)
                        futurePayment = "\n\n" + Tools.Translate("L_Note_Future_Installments", noOfPayments, Tools.ConvertDecimalToString((paymentSchedule.MaximumAmountDue - paymentSchedule.MinimumAmountDue) / noOfPayments));
                }
                return Tools.Translate(label, Tools.ConvertDecimalToString(paymentSchedule.MinimumAmountDue), policyInstance.PaymentSchedule.DueDate.ToDateOrdinalString()) + futurePayment;
            }
            catch (Exception ex)
            {
                // Any failure, such as a null pay plan, is logged and yields an empty note, so
                // callers that concatenate the result still show the rest of their text.
                _Log.Error(ex:ex);
                return "";
            }
        }

        #endregion

        #region "Changing POlicy Status For Renew To Active"
        /// <summary>
        /// Displays a renewal offer as active while keeping the casing style: the all-caps form
        /// maps to "ACTIVE" and the two mixed-case forms map to "Active". Matching is exact, so any
        /// other spelling passes through unchanged.
        /// </summary>
        private string ChangedPolicyStatusForRenewal(string str)
        {
            switch (str)
            {
                case "RENEWAL OFFER":
                    return "ACTIVE";
                case "Renewal Offer" or "RenewalOffer":
                    return "Active";
                default:
                    return str;
            }
        }

        #endregion

        #region "Convert Bool To String"

        /// <summary>
        /// The parameter picks a true/false pair of strings, and an unknown parameter gives an
        /// empty string. The command-parameter pair returns fixed English text rather than
        /// translated text, so it does not vary with the app language.
        /// </summary>
        private string ConvertBoolToString(bool value, string param)
        {
            switch (param)
            {
                case "Active_Inactive":
                    return value ? Tools.Translate("L_Active") : Tools.Translate("L_Inactive");
                case "boolstring":
                    return value ? Tools.Translate("L_Yes") : Tools.Translate("L_No");
                case "Reset_Password_Button_Label":
                    return value ? Tools.Translate("L_Reset_Password") : Tools.Translate("L_Submit");
                case "Reset_Password_Command_Param":
                    return value ? "Reset Password" : "Submit";
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region "Convert Combobox To String"

        private object ConvertComboboxToString(object value, Combobox combobox)
        {
            // A null value, or one whose ToString is empty, shows the combobox placeholder;
            // otherwise the original object is returned, not its string form.
            return string.IsNullOrEmpty(value?.ToString()) ? combobox.PlaceHolder : value;
        }

        #endregion

        #region "Convert CommonSubscriptions To String"

        private string ConvertCommonSubscriptionsToString(CommonSubscriptions commonSubscriptions, string param)
        {
            switch (param)
            {
                case "AddOrSave":
                    // An Id of zero gives "Add" and any other Id gives "Save". A null value takes
                    // the null path and also yields "Add", so an unset subscription reads the same
                    // way.
                    return commonSubscriptions.Id != 0 ? "Save" : "Add";
                case "AddOrSave_Translate":
                    return commonSubscriptions.Id != 0 ? Tools.Translate("L_Save") : Tools.Translate("L_Add");
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region "Convert ContentView To String"

        private string ConvertContentViewToString(string param, ContentViews currentContentView)
        {
            if (param is "L_Select_listed_on_policy" or "L_Add_a_new")
            {
                // Both the template and the inserted word are translated, and the word's key is
                // built from the lowercased enum name, so a member named Driver would give the key
                // "L_driver". Any other parameter returns an empty string.
                return string.Format(Tools.Translate(param), Tools.Translate("L_" + currentContentView.ToString().ToLower()));
            }
            return string.Empty;
        }

        #endregion

        #region "Convert ContentView To String"

        private string ConvertCVToString(ContentView cv, string param)
        {
            if (param == "CurrentTabObj")
            {
                // GetType gives the runtime type, so a subclass reports its own name, not the
                // declared ContentView type.
                return cv.GetType().Name;
            }
            return "";
        }

        #endregion

        #region "Convert DateTime To String"

        private string ConvertDateTimeToString(string param, DateTime dateTime)
        {
            // Both formats use the English culture, so month names and separators do not follow
            // the device language; an unknown parameter gives an empty string.
            return param switch
            {
                "ToShortDate" => dateTime.ToString("MMM d, yyyy", Tools.EnCultureInfo),
                "ToDateStr" => dateTime.ToString("MM-dd-yyy", Tools.EnCultureInfo),
                _ => string.Empty
            };
        }

        #endregion

        #region "Convert Decimal To String"

        private string ConvertDecimalToString(decimal dVal, string param)
        {
            // Only the "CURRENCY" parameter produces text; the dollar sign is prefixed to whatever
            // Tools.ConvertDecimalToString returns.
            return param == "CURRENCY" ? "$" + Tools.ConvertDecimalToString(dVal) : string.Empty;
        }

        #endregion

        #region "Convert DriverList To String"

        private string ConvertDriverListToString(List<Driver> dList, string param)
        {
            // The list contents are ignored; only the parameter decides the group header text or
            // icon.
            return param switch
            {
                "ListGroupHeaderLabel" => Tools.Translate ("L_Drivers"),
                "ListGroupHeaderIcon" => Icomoon.User1,
                _ => "",
            };
        }

        #endregion

        #region "Convert EmailList To String"

        private string ConvertEmailListToString(List<EmailSubscription> emailList, string param)
        {
            // The "ListGroupHeaderProxy" value is fixed English text, unlike the translated label.
            return param switch
            {
                "ListGroupHeaderLabel" => Tools.Translate ("L_Email"),
                "ListGroupHeaderIcon" => Icomoon.Envelop,
                "ListGroupHeaderProxy" => "Email",
                _ => "",
            };
        }

        #endregion

        #region "Convert Int To String"

        private string ConvertIntToString(int intVal, string param)
        {
            // The integer itself is ignored; each "TabIcon" or "TabName" call moves its shared
            // rotation forward one step.
            if (param == "TabIcon")
            {
                return GetTabIcon();
            }
            else if (param == "TabName")
            {
                return GetTabName();
            }
            return "";
        }

        #endregion

        #region "Convert ListViewModel To String"

        private string ConvertListVMToString(string param, ListVM listVM)
        {
            if (param == "Device_Specific_Delete")
            {
                // The delete hint depends on the platform: a long press on Android and a swipe
                // left everywhere else.
                return Tools.IsAndroid ? Tools.Translate("L_To_delete_long_press") : Tools.Translate("L_To_delete_swipe_left");
            }
            return string.Empty;
        }

        #endregion

        #region "Convert Null To String"

        private string ConvertNullToString(string param)
        {
            // A null value with "TabIcon" advances the same icon counter as the integer path, so
            // null and integer bindings together share one rotation.
            return param switch
            {
                "TabIcon" => GetTabIcon(),
                "EMPTY" => Tools.Translate("L_Not_Specified"),
                "AddOrSave" => "Add",
                "AddOrSave_Translate" => Tools.Translate("L_Add"),
                _ => string.Empty,
            };
        }

        #endregion

        #region "Convert ParamString"

        private string ConvertParamString(object value, string param)
        {
            // The order of the checks matters, because the first type that matches wins. A null
            // value falls through to ConvertNullToString, so "TabIcon" still moves the icon
            // rotation forward and "AddOrSave" reads as a new subscription.
            return value is ContentView cv ? ConvertCVToString(cv, param) :
                   value is int intVal ? ConvertIntToString(intVal, param) :
                   value is CommonSubscriptions commonSubscriptions ? ConvertCommonSubscriptionsToString(commonSubscriptions, param) :
                   value is List<Vehicle> vList ? ConvertVehicleListToString(vList, param) :
                   value is List<Driver> dList ? ConvertDriverListToString(dList, param) :
                   value is List<EmailSubscription> emailList ? ConvertEmailListToString(emailList, param) :
                   value is List<SmsSubscription> smsList ? ConvertSMSListToString(smsList, param) :
                   value is List<PhoneSubscription> phoneList ? ConvertPhoneListToString(phoneList, param) :
                   value is bool boolVal ? ConvertBoolToString(boolVal, param) :
                   value is decimal dVal ? ConvertDecimalToString(dVal, param) :
                   value is string strVal ? ModifyString(strVal, param) :
                   value is NewClaimVM ? GetClaimItemText(param) :
                   value is PaymentVM ? GetPaymentItemText(param) :
                   value is ContentViews currentContentView ? ConvertContentViewToString(param, currentContentView) :
                   value is ListVM listVM ? ConvertListVMToString(param, listVM) :
                   value is DateTime dateTime ? ConvertDateTimeToString(param, dateTime) :
                   value is Vehicle vehicle ? ConvertVehicleToString(vehicle, param) :
                   value != null ? value.ToString() :
                   ConvertNullToString(param);
        }

        #endregion

        #region "Convert Vehicle UMPD Label To String"
        private string ConvertVehicleToString(Vehicle vehicle, string param)
        {
            // Policies whose state label is "CO" show the vehicle's UMPD limit label, and all
            // other states show its UMPD deductible label.
            if (param == "UPDATE_UMPD")
            {
                return AppValues.Instance.PolicyDetails.PolicyInstance.State.Label == "CO" ? vehicle.UMPDLimit.Label : vehicle.UMPDDeductible.Label;
            }
            return "";
        }
        #endregion

        #region "Convert PhoneList To String"

        private string ConvertPhoneListToString(List<PhoneSubscription> phoneList, string param)
        {
            // SMS and automated voice groups share the Mobile icon and differ only in their label
            // and proxy text.
            return param switch
            {
                "ListGroupHeaderLabel" => Tools.Translate("L_Automated_Voice"),
                "ListGroupHeaderIcon" => Icomoon.Mobile,
                "ListGroupHeaderProxy" => "Automated Voice",
                _ => "",
            };
        }

        #endregion

        #region "Convert SMSList To String"

        private string ConvertSMSListToString(List<SmsSubscription> smsList, string param)
        {
            return param switch
            {
                "ListGroupHeaderLabel" => Tools.Translate("L_SMS"),
                "ListGroupHeaderIcon" => Icomoon.Mobile,
                "ListGroupHeaderProxy" => "SMS",
                _ => "",
            };
        }

        #endregion

        #region "Convert VehicleList To String"

        private string ConvertVehicleListToString(List<Vehicle> vList, string param)
        {
            return param switch
            {
                "ListGroupHeaderLabel" => Tools.Translate ("L_Vehicles"),
                "ListGroupHeaderIcon" => Icomoon.Cars,
                _ => "",
            };
        }

        #endregion

        #region "GetActionLabel"

        private string GetActionLabel(string value)
        {
            // Maps a claim list name to the singular label for its action; any other name gives
            // the translated "N/A" text.
            return value switch
            {
                "Passengers" => Tools.Translate("L_Passenger"),
                "Other Vehicles" => Tools.Translate("L_Other_Vehicle"),
                "Witnesses" => Tools.Translate("L_Witness"),
                "Other Injured Parties" => Tools.Translate("L_Injury"),
                _ => Tools.Translate("L_N_A"),
            };
        }

        #endregion

        #region "GetClaimItemText"

        private string GetClaimItemText(string param)
        {
            // Uses the same parameter keys as GetPaymentItemText, so one confirmation layout shows
            // claim or payment text depending only on the view model type bound to it.
            return param switch
            {
                "CP_Message" => Tools.Translate("L_Claim_successfully_submitted"),
                "CP_Note" => Tools.Translate("L_Falcon_rep_will_contact"),
                "CP_OpenDocumentNote" => Tools.Translate("L_Click_to_open_claim_doc"),
                "CP_Icon" => Icomoon.CheckBox_Checked,
                _ => string.Empty,
            };
        }

        #endregion

        #region "GetEmptyListLabel"

        private string GetEmptyListLabel(string str)
        {
            // All three photo lists share the "L_photo" key, and an unknown list name gives the
            // translated "N/A" text.
            return str switch
            {
                "Passengers" => Tools.Translate("L_passenger"),
                "Other Vehicles" => Tools.Translate ("L_other_vehicle_info"),
                "Witnesses" => Tools.Translate("L_witness"),
                "Other Injured Parties" => Tools.Translate("L_person"),
                "Accident Photos" => Tools.Translate("L_photo"),
                "Police Report Photos" => Tools.Translate("L_photo"),
                "Driver's License Photos" => Tools.Translate("L_photo"),
                _ => Tools.Translate("L_N_A"),
            };
        }

        #endregion

        #region "GetPaymentItemText"

        private string GetPaymentItemText(string param)
        {
            return param switch
            {
                "CP_Message" => Tools.Translate("L_Successfully_processed_payment"),
                "CP_Note" => Tools.Translate("L_Find_receipts_in_payment_history"),
                "CP_OpenDocumentNote" => Tools.Translate("L_Click_to_open_receipt"),
                "CP_Icon" => Icomoon.CircleTick,
                _ => string.Empty,
            };
        }

        #endregion

        #region "Dashboard Icons"

        /// <summary>
        /// Shared by all instances and all bindings. The limit of 3 in GetTabIcon matches the three
        /// entries in the list below.
        /// </summary>
        private static int tabIconIndex = 0;
        private static List<string> tabIconsList = new List<string>() { Icomoon.Clipboard, Icomoon.CoinList, Icomoon.DocumentClaim };

        /// <summary>
        /// Hands out the icons in turn: index 0 gives Clipboard, 1 gives CoinList and 2 gives
        /// DocumentClaim. On the fourth call the index is 3, is reset to 0 and gives Clipboard
        /// again.
        /// </summary>
        private string GetTabIcon()
        {
            if (tabIconIndex >= 3)
            {
                tabIconIndex = 0;
            }
            tabIconIndex++;
            return tabIconsList[tabIconIndex - 1];
        }

        #endregion

        #region "Dashboard LabelNames"

        /// <summary>
        /// Kept separate from the icon counter, so tab names and icons stay paired only while both
        /// are requested equally often and in the same order.
        /// </summary>
        private static int tabNameIndex = 0;
        private static List<string> tabNamesList = new List<string>() { "Details", "Billing", "Claims" };

        /// <summary>
        /// Cycles through the three names the same way GetTabIcon cycles icons, wrapping back to
        /// "Details" on every fourth call.
        /// </summary>
        private string GetTabName()
        {
            if (tabNameIndex >= 3)
            {
                tabNameIndex = 0;
            }
            tabNameIndex++;
            return tabNamesList[tabNameIndex - 1];
        }

        #endregion

        #region "ModifyString"

        private string ModifyString(string str, string param)
        {
            // An unknown parameter returns the string unchanged. For "INSERT_SLASH", "a/b" becomes
            // "a-b". "TabName" and "LANG" both prefix "L_" and translate the result. For
            // "Billing_Due_Date", the bound string is ignored when the policy status label is
            // "Cancel Pending": the cancellation date is shown instead, or an empty string if
            // there is none.
            return param switch
            {
                "INSERT_SLASH" => str.Replace('/', '-'),
                "TabName" => Tools.Translate("L_" + str),
                "LANGUAGES" => TranslateLang(str),
                "TRANSLATE" => TranslatePageTitle(str),
                "EMPTY" => string.IsNullOrEmpty(str) ? Tools.Translate("L_Not_Specified") : str,
                "LANG" => Tools.Translate("L_" + str),
                "CURRENCY" => "$" + str,
                "Billing_Due_Date_Label" => str == "Cancel Pending" ? Tools.Translate("L_Cancel_Date") : Tools.Translate("L_Due_Date"),
                "Billing_Due_Date" => (AppValues.Instance.PolicyDetails.PolicyInstance.PolicyStatus.Label == "Cancel Pending") ? AppValues.Instance.PolicyDetails.PolicyInstance.CancellationDate?.ToDateString ?? "" : str,
                "Next_Billing_Note" => SetPolicyNote(str),
                "Payment_Page_Message" => SetPolicyNote(str, true),
                "TYPE" => SetNotificationType(str),
                "Claim_ListPage_Action_Label" => GetActionLabel(str),
                "Claim_EmptyList_Label" => GetEmptyListLabel(str),
                "Check_Renewal_PolicyStatus" => ChangedPolicyStatusForRenewal(str),
                _ => str
            };
        }

        #endregion

        #region "SetNotificationType"

        private string SetNotificationType(string str)
        {
            // Only the exact text "Email Notifications" gives the email label; every other value,
            // including SMS, gives the phone label.
            return str == "Email Notifications" ? Tools.Translate("L_Email_Address") : Tools.Translate("L_Phone");
        }

        #endregion

        #region "Set PaymentPage Policy Note"

        /// <summary>
        /// Chooses the billing note from the status string passed in, not from the policy
        /// instance's own status. Matching is exact and an unknown status gives an empty string.
        /// When paymentPage is true, payment-specific lines are added or some agent hints are
        /// dropped.
        /// </summary>
        private string SetPolicyNote(string policyStatus, bool paymentPage = false)
        {
            var policyInstance = AppValues.Instance.PolicyDetails.PolicyInstance;
            var paymentSchedule = policyInstance.PaymentSchedule;
            switch (policyStatus)
            {
                case "InForce":
                case "Active":
                case "Renewal Offer" or "RenewalOffer" or "RENEWAL OFFER":
                    // The inner chain ends in a bare else, so the following else pairs with this
                    // PaymentAllowed check. Example: Active, payment allowed, MaximumAmountDue 0
                    // and renewal not allowed gives only the paid-in-full note. The same case with
                    // renewal allowed appends the renew note and, on the payment page, the
                    // time-window notice.
                    if (policyInstance.PaymentAllowed)
                        if (policyInstance.PaymentSchedule.MaximumAmountDue <= 0 && !policyInstance.IPRenewAllowed)
                            return Tools.Translate("L_Note_policy_paid_in_full");
                        else if (policyInstance.IPRenewAllowed)
                            return Tools.Translate("L_Note_policy_paid_in_full") + " " + GetRenewNote(policyInstance, paymentSchedule, paymentPage) + (paymentPage ? "\n\n" + Tools.Translate("L_Note_Payment_not_allowed_between_time", "12:01 AM", "3:00 AM") : "");
                        else if (paymentSchedule.NextInstallmentDue != null && paymentSchedule.MinimumAmountDue > 0)
                            return Tools.Translate("L_Note_Next_bill", Tools.ConvertDecimalToString(paymentSchedule.MinimumAmountDue), paymentSchedule.NextInstallmentDue.ToDateOrdinalString());
                        else
                            return Tools.Translate("L_Note_Payment_not_required");
                    else if (!policyInstance.PaymentAllowed && policyInstance.IPRenewAllowed)
                        return GetRenewNote(policyInstance, paymentSchedule, paymentPage);
                    else
                        return (paymentPage ? "\n" + Tools.Translate("L_Note_Payment_not_allowed_Contact_agent") : "");
                case "CancelPending" or "Cancel Pending":
                    // With payment allowed, an outstanding amount of zero asks the user to contact
                    // the agent. A positive minimum due with a cancellation date asks for payment
                    // by that date, and any other combination gives an empty note. Without payment
                    // allowed, the contact-agent text is shown even off the payment page.
                    if (policyInstance.PaymentAllowed)
                        if (paymentSchedule.CurrentOutstandingAmount == 0)
                            return Tools.Translate("L_Note_Contact_agent_Or_Policy_canceled");
                        else if (paymentSchedule.MinimumAmountDue > 0 && policyInstance.CancellationDate != null)
                            return Tools.Translate("L_Note_Make_payment_policy_canceled", Tools.ConvertDecimalToString(paymentSchedule.MinimumAmountDue), policyInstance.CancellationDate.ToDateString);
                        else
                            return "";
                    else
                        return Tools.Translate("L_Note_Payment_not_allowed_Contact_agent");
                case "Cancelled" or "Canceled":
                    var header = Tools.Translate("L_Note_Policy_canceled");
                    var footer = "\n";
                    // The conditional operator has lower precedence than +, so the extra
                    // old-policy line belongs only to the contact-agent branch, and only off the
                    // payment page. Reinstatement text needs both IPReinstateAllowed and
                    // ReinstateAllowed to be true.
                    var reinstateLabel = (policyInstance.IPReinstateAllowed && policyInstance.ReinstateAllowed) ? Tools.Translate("L_Note_Renew_Reinstate_Make_payment", Tools.ConvertDecimalToString(paymentSchedule.MinimumAmountDue)) : Tools.Translate("L_Note_Contact_agent_reinstate_renew") + (!paymentPage ? "\n" + Tools.Translate("L_Note_If_old_policy_add_new_policy", "Harborline") : "");
                    return header + footer + reinstateLabel;
                case "Expired":
                    // The renewal branch uses its own label key for GetRenewNote, and as in the
                    // Cancelled case, the old-policy line is added only in the non-renewal branch
                    // and only off the payment page.
                    return (policyInstance.IPRenewAllowed) ? Tools.Translate("L_Note_Policy_expired") + " " + GetRenewNote(policyInstance, paymentSchedule, paymentPage, "L_Note_Renew_Make_payment_of") : Tools.Translate("L_Note_Policy_expired") + " " + Tools.Translate("L_Note_Contact_agent_new_policy") + "." + (!paymentPage ? "\n" + Tools.Translate("L_Note_If_old_policy_add_new_policy", "Harborline") : "");
                default:
                    return "";
            }
        }

        #endregion

        #region "TranslateLang"

        private string TranslateLang(string str)
        {
            // Only the codes "en" and "es" are translated, and any other value is shown as given.
            if (str == "en")
                return Tools.Translate("L_en");
            else if (str == "es")
                return Tools.Translate("L_es");
            else
                return str;
        }

        #endregion

        #region "TranslatePageTitle"

        private string TranslatePageTitle(string str)
        {
            // Translates known page titles and leaves any unknown title unchanged, so new titles
            // still display in their bound form.
            return str switch
            {
                "Passengers" => Tools.Translate("L_Passengers"),
                "Other Vehicles" => Tools.Translate("L_Other_Vehicles_Drivers"),
                "Witnesses" => Tools.Translate ("L_Witnesses"),
                "Other Injured Parties" => Tools.Translate ("L_Other_Injured_Parties"),
                "Accident Photos" => Tools.Translate("L_Accident_Photos"),
                "Police Report Photos" => Tools.Translate("L_Police_Report_Photos"),
                "Driver's License Photos" => Tools.Translate("L_Driver_License_Photos"),
                "Email Notifications" => Tools.Translate ("L_Email_Notifications"),
                "SMS Notifications" => Tools.Translate ("L_SMS_Notifications"),
                "Automated Voice" => Tools.Translate ("L_Automated_Voice"),
                "Other Vehicle" => Tools.Translate ("L_Other_Vehicle"),
                "Vehicle" => Tools.Translate ("L_Vehicle"),
                "Driver" => Tools.Translate ("L_Driver"),
                "Passenger" => Tools.Translate ("L_Passenger"),
                "Witness" => Tools.Translate ("L_Witness"),
                "Person" => Tools.Translate ("L_Person"),
                "Injury" => Tools.Translate ("L_Injury"),
                _ => str,
            };
        }

        #endregion
    }
}
