/*
 * Converts binding values for Xamarin.Forms views, choosing the conversion by the type of the
 * converter parameter. A string parameter sends the value through lookups keyed by that string, a
 * Picker runs a policy-status check, and a MenuItem, Button or ContentView yields a tuple holding
 * a press-animation Action plus the value and flags. Grouped lists get a shared one-item
 * placeholder list whenever their source is empty. ConvertBack throws, so bindings using this
 * converter must be one-way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MiteDex.Enums;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Models.InsuredPortal.Claims;
using MiteDex.Services;
using MiteDex.ViewModels.UserControls.Claims;
using Xamarin.Forms;
using MiteDex.Models.InsuredPortal.Notifications;
using static MiteDex.Enums.ContentViews;
using static MiteDex.Enums.NavPages;
using Button = MiteDex.Views.UserControls.ContentViews.Reusable.Button;
using MenuItem = MiteDex.Views.UserControls.ContentViews.Reusable.MenuItem;
using Type = System.Type;

namespace MiteDex.Helper.Converters
{
  public class ObjectConverter : IValueConverter
  {
    /// <summary>
    /// The cases are tested in order, so a parameter that matches more than one pattern takes the
    /// first. A parameter that matches none returns the value unchanged.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter,
      CultureInfo culture)
    {
      switch (parameter)
      {
        case string strParam:
          return ConvertParamString(value, strParam);
        case Picker picker:
          return ConvertParamPicker(value, picker);
        case MenuItem menuItem:
          // Tints the item with the "G_Header" color, scales its first child to 0.97 and back over
          // 50 ms each, then resets the color. ConfigureAwait(true) keeps the color reset on the
          // captured UI context.
          async Task BackgroundEffectAsync()
          {
            menuItem.BackgroundColor = Tools.AppColor["G_Header"];

            await menuItem.Children[0].ScaleTo(.97, 50, Easing.SinIn).ConfigureAwait(true);
            await menuItem.Children[0].ScaleTo(1, 50, Easing.SinOut).ConfigureAwait(true);

            menuItem.BackgroundColor = Color.Default;
          }

          // The task is discarded, so invoking the Action returns at once while the animation runs
          // on. IsLogout is true only when the item's CurrentMenu equals Logout.
          void Navigate() => BackgroundEffectAsync();
          return (Action: (Action)Navigate, Value: value,
            IsLogout: menuItem.CurrentMenu == Logout);
        case Button xfbutton:
          return CreateTask(xfbutton, value, xfbutton.IsAsync);
        case ContentView contentView:
          return CreateTask(contentView, value);
        default:
          return value;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter,
      CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// These one-item lists stand in for empty collections so a grouped list still has a row to
    /// show. Being static, the same instance is returned on every conversion.
    /// </summary>
    private static readonly List<ClaimHistoryItem> _emptyClaimsList = new List<ClaimHistoryItem> { new ClaimHistoryItem() };

    private static readonly List<Driver> _emptyDriverList = new List<Driver> { new Driver() };

    private static readonly List<PaymentHistoryItem> _emptypaymentHistoryList = new List<PaymentHistoryItem> { new PaymentHistoryItem() };

    private static readonly List<Vehicle> _emptyVehiclesList = new List<Vehicle> { new Vehicle() };

    private static readonly ILog _Log = LoggerService.GetLog(nameof(AppValues));

    /// <summary>
    /// The arguments come in month, day, year order and are reordered for the DateTime constructor,
    /// so a bad combination throws ArgumentOutOfRangeException. The date is formatted with the
    /// long-date pattern "D" in the culture named by UserAppPreference.Language, and the label and
    /// description keys are translated.
    /// </summary>
    private static NewReleaseItem GetNewReleaseItem(string label, int month, int day, int year, string description)
    {
      return new NewReleaseItem
      {
        Label = label.Translate(),
        Date = new DateTime(year, month, day).ToString("D", new CultureInfo(UserAppPreference.Language)),
        Description = description.Translate(),
      };
    }

    /// <summary>
    /// Lower-casing makes the match case-insensitive, so "Expired" gives "Alert" while "Active" or
    /// a null status returns param unchanged.
    /// </summary>
    private object CheckCurrentPolicyStatus(string status, object param)
    {
      switch (status?.ToLower())
      {
        case "cancelled":
        case "canceled":
        case "expired":
          return "Alert";
        default:
          return param;
      }
    }

    /// <summary>
    /// For TITLEVIEW, a value above 0 picks the toolbar-item thickness and 0 or less picks the
    /// plain one, each in its Android or iOS variant. Any other param gives null.
    /// </summary>
    private object ConvertIntToObject(string param, int value)
    {
      switch (param)
      {
        case "TITLEVIEW":
          return value > 0 ? Tools.IsAndroid ? Tools.AppThickness["Thickness_Title_Droid_ToolBarItem"] : Tools.AppThickness["Thickness_Title_iOS_ToolBarItem"] : Tools.IsAndroid ? Tools.AppThickness["Thickness_Title_Droid"] : Tools.AppThickness["Thickness_Title_iOS"];

        default:
          return null;
      }
    }

    /// <summary>
    /// A cancelled or expired policy returns "Alert" before the "Non-Owner" check, so Alert wins.
    /// Otherwise vstatus is the picker. A picker whose ItemsSource is an IList&lt;string&gt; with
    /// more than one entry is returned as is; with one or none, the string "PolicyDeclaration" is
    /// returned; any other source returns the picker. Any exception, such as a null link in the
    /// AppValues chain, is logged and yields "ICError".
    /// </summary>
    private object ConvertParamPicker(object value, Picker picker)
    {
      try
      {
        var vstatus = CheckCurrentPolicyStatus(AppValues.Instance.PolicyDetails.PolicyInstance.PolicyStatus.Label, picker);

        if (vstatus is string s && s == "Alert")
          return vstatus;

        if (value is string sv && sv == "Non-Owner")
          return IDCardPage;

        if (vstatus is Picker pk)
          return pk.ItemsSource is IList<string> list ? list.Count > 1 ? pk : (object)"PolicyDeclaration" : vstatus;

        return vstatus;
      }
      catch (Exception ex)
      {
        _Log.Warn($"Policy Status: {AppValues.Instance?.PolicyDetails?.PolicyInstance?.PolicyStatus?.Label}", ex: ex);
        return "ICError";
      }
    }

    /// <summary>
    /// Claim items are passed on as a (param, items) tuple. Value types not matched below fall
    /// through and are returned unchanged.
    /// </summary>
    private object ConvertParamString(object value, string param)
    {
      switch (value)
      {
        case string svalue:
          return ConvertStringToObject(param, svalue);

        case PolicyInstance policyInstance:
          return ConvertPolicyInstanceToObject(param, policyInstance);

        case UserSubscription userSubscription:
          return ConvertUserSubscriptionToObject(param, userSubscription);

        case ObservableCollection<IClaimItem> claimItems:
          return (param, claimItems);

        case int intVal:
          return ConvertIntToObject(param, intVal);

        case ScrollView scrollView:
          // The Action scrolls the view to the top without animation and is marked IsAsync.
          async void Action() => await scrollView.ScrollToAsync(0, 0, false).ConfigureAwait(false);

          return (Action: (Action)Action, param, IsAsync: true);
      }

      return value;
    }

    /// <summary>
    /// Drivers and Vehicles are read without null checks here, unlike the null-conditional chains
    /// of the other cases. The groups are always drivers first, then vehicles.
    /// </summary>
    private object ConvertPolicyInstanceToObject(string param, PolicyInstance policyInstance)
    {
      switch (param)
      {
        case "VehicleDriverGroupedList":
          var iListGroup = new List<IEnumerable<IListItem>>();
          iListGroup.Add(policyInstance.Drivers.Count == 0 ? _emptyDriverList : policyInstance.Drivers);
          iListGroup.Add(policyInstance.Vehicles.Count == 0 ? _emptyVehiclesList : policyInstance.Vehicles);
          return iListGroup;

        case "BillingGroupedList":
          // Only entries whose Description is exactly "Payment" are kept, in reverse order. A null
          // anywhere in the chain yields null, which GetIListItems turns into the placeholder.
          return GetIListItems(policyInstance?.PaymentSchedule?.PaymentHistory?.Where(c => c.Description == "Payment")?.Reverse());

        case "ClaimsGroupedList":
          return GetIListItems(policyInstance?.ClaimHistory?.Select(c => c)?.Reverse());

        default:
          return null;
      }
    }

    private object ConvertStringToObject(string param, string value)
    {
      switch (param)
      {
        // "Vehicle" selects the vehicles, and any other string selects the drivers. The IList cast
        // gives both branches one type.
        case "VehicleOrDriverList":
          return value == "Vehicle" ? (IList)AppValues.Instance.PolicyDetails.PolicyInstance.Vehicles : AppValues.Instance.PolicyDetails.PolicyInstance.Drivers;

        case "Languages":
          return new List<string> { "en", "es" };

        case "NewReleaseItems":
          return new List<NewReleaseItem>
          {
            GetNewReleaseItem("L_Access_multi_docs", 1, 7, 2022, "L_Access_multi_docs_feature"),
            GetNewReleaseItem("L_Language", 10, 21, 2020, "L_Language_feature"),
            GetNewReleaseItem("L_Add_Policy", 8, 24, 2020, "L_Add_policy_feature")
          };
        // The value is the status, so a cancelled or expired policy gives "Alert" and any other
        // status gives the string "PolicyDeclaration".
        case "PolicyDeclaration":
          return CheckCurrentPolicyStatus(value, param);
        // A factory is returned rather than an object, so each call builds a new item. An unknown
        // value gets a factory that returns null.
        case "ADD_NEW_ListItem":
          switch (value)
          {
            case "Passengers":
              return new Func<IClaimDetail>(() => new PassengerVM());
            case "Other Vehicles":
              return new Func<IClaimDetail>(() => new VehicleDriverPassengerVM());
            case "Witnesses":
              return new Func<IClaimDetail>(() => new WitnessVM());
            case "Other Injured Parties":
              return new Func<IClaimDetail>(() => new InjuryVM());
            case "Email":
              return new Func<CommonSubscriptions>(() => new EmailSubscription().GetNewObject());
            case "SMS":
              return new Func<CommonSubscriptions>(() => new SmsSubscription().GetNewObject());
            case "Automated Voice":
              return new Func<CommonSubscriptions>(() => new PhoneSubscription().GetNewObject());

            default:
              return new Func<IClaimDetail>(() => null);
          }
        default:
          return null;
      }
    }

    /// <summary>
    /// The three groups always come in email, SMS, phone order, whatever param is.
    /// </summary>
    private object ConvertUserSubscriptionToObject(string param, UserSubscription userSubscription)
    {
      return new List<IEnumerable<IListItem>> {
        userSubscription.EmailSubscriptions,
        userSubscription.SmsSubscriptions ,
        userSubscription.PhoneSubscriptions };
    }

    /// <summary>
    /// The view dims to 0.9 opacity during the scale down and up, then returns to 1. The async void
    /// Action cannot be awaited by its caller. IsAsync carries the button's flag and is false for a
    /// ContentView.
    /// </summary>
    private object CreateTask(ContentView contentView, object value, bool async = false)
    {
      async Task Navigate()
      {
        contentView.Opacity = 0.9;
        await contentView.ScaleTo(.97, 50, Easing.SinIn).ConfigureAwait(true);
        await contentView.ScaleTo(1, 50, Easing.SinOut).ConfigureAwait(true);
        contentView.Opacity = 1;
      }

      async void Action() => await Navigate().ConfigureAwait(false);

      return (Action: (Action)Action, value, IsAsync: async);
    }

    /// <summary>
    /// Count() runs the deferred query once to test for emptiness. The query itself is returned, so
    /// it runs again when the list is enumerated.
    /// </summary>
    private IEnumerable<IListItem> GetIListItems(IEnumerable<PaymentHistoryItem> enumerable)
    {
      if (enumerable == null || enumerable.Count() == 0)
        return _emptypaymentHistoryList;
      else
        return enumerable;
    }

    private IEnumerable<IListItem> GetIListItems(IEnumerable<ClaimHistoryItem> enumerable)
    {
      if (enumerable == null || enumerable.Count() == 0)
        return _emptyClaimsList;
      else
        return enumerable;
    }
  }
}
