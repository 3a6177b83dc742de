/*
 * Turns a bound value into a visibility, enablement or opacity result for XAML bindings, chosen by
 * the converter parameter. Convert dispatches on the parameter's type: a string routes by the
 * value's runtime type to a matching helper, an int tests an int value for equality, and a Tab
 * matches a string value against the tab's Param. Several helpers read the current policy from
 * AppValues.Instance, so those cases need policy details loaded before the binding runs.
 * ConvertBack always throws.
 */
using System;
using System.Collections;
using System.Globalization;
using MiteDex.Enums;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models.InsuredPortal;
using MiteDex.Models.InsuredPortal.Notifications;
using MiteDex.ViewModels.UserControls.Claims;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Vehicle = MiteDex.Models.InsuredPortal.Vehicle;
using Tab = MiteDex.Views.UserControls.ContentViews.Reusable.Tab;
using Type = System.Type;

namespace MiteDex.Helper.Converters;

internal class VisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null parameter or one of any other type passes the value through unchanged.
        switch (parameter)
        {
            case string strParam:
                return ConvertParamString(value, strParam);

            case int intParam:
                return ConvertParamInt(value, intParam);

            case Tab tabParam:
                return ConvertParamTab(value, tabParam);

            default:
                return value;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException("Convert Back for Visibility Converter is called.");

    /// <summary>
    /// Forces false only for a Non-Owner policy; a false flag stays false, and &amp;&amp; then
    /// skips the policy lookup entirely.
    /// </summary>
    private bool CheckPolicyType(bool flag)
    {
        if (flag && AppValues.Instance.PolicyDetails.PolicyInstance.PolicyType.Label == "Non-Owner")
            return false;

        return flag;
    }

    /// <summary>
    /// Returns object because some keys give an opacity double instead of a bool: "Opacity" maps
    /// true to 1.0 and false to 0.2, while "MasterPageOpacity" runs the other way, 0.9 when true.
    /// The platform keys give true only when the flag is set and the device matches.
    /// </summary>
    private object ConvertBoolToObject(bool flag, string strParam)
        => strParam switch
        {
            "INVERT" => !flag,
            "POLICY_TYPE" => CheckPolicyType(flag),
            "PaymentViewOpacity" => flag ? 1.0 : 0.5,
            "EnableSubmitButton" => flag ? 1.0 : 0.7,
            "Opacity" => flag ? 1.0 : 0.2,
            "MasterPageOpacity" => flag ? 0.9 : 1.0,
            "PlatformAndroid" => flag ? DeviceInfo.Platform == DevicePlatform.Android : flag,
            "PlatformiOS" => flag ? DeviceInfo.Platform == DevicePlatform.iOS : flag,
            _ => flag
        };

    /// <summary>
    /// Save_Delete_For_Primary is true for a non-primary entry with a nonzero Id; Save_For_Primary
    /// is true for Id 0 or the primary entry.
    /// </summary>
    private bool ConvertCommonSubscriptionsToBool(CommonSubscriptions commonSubscriptions, string strParam)
        => strParam switch
        {
            "Save_Delete_For_Primary" => !commonSubscriptions.IsPrimary && commonSubscriptions.Id != 0,
            "Save_For_Primary" => commonSubscriptions.Id == 0 || commonSubscriptions.IsPrimary,
            _ => false
        };

    /// <summary>
    /// The parameter is ignored; only the view-model type matters. A vehicle is also hidden on
    /// Non-Owner policies through CheckPolicyType, a driver is not.
    /// </summary>
    private bool ConvertDetailVMToBool(IClaimDetail detailVM, string strParam)
        => detailVM switch
        {
            VehicleVM vm => CheckPolicyType(vm.IsInsuredObject),
            DriverVM vm => vm.IsInsuredObject,
            _ => false
        };

    /// <summary>
    /// Gives false for every parameter.
    /// </summary>
    private bool ConvertDriverToBool(Driver driver, string strParam)
    {
        if (strParam == "VehicleViewIsVisible")
            return false;

        return false;
    }

    /// <summary>
    /// Int-parameter form: true only on exact equality, e.g. value 3 with parameter 3.
    /// </summary>
    private bool ConvertIntToBool(int v, int intParam) => v == intParam;

    /// <summary>
    /// COUNT is true at zero and COUNT_INVERT is its opposite; COUNT1 is true only above zero, so
    /// -1 gives false there but true for COUNT_INVERT.
    /// </summary>
    private bool ConvertIntToBool(int val, string strParam)
        => strParam switch
        {
            "COUNT" => val == 0,
            "COUNT_INVERT" => val != 0,
            "COUNT1" => val > 0,
            _ => false
        };

    private bool ConvertLayoutTypeToBool(LayoutType layoutType, string strParam)
        => strParam switch
        {
            "VERTICAL" => layoutType == LayoutType.Vertical,
            "HORIZONTAL" => layoutType == LayoutType.Horizontal,
            "HORIZONTAL_FILL" => layoutType == LayoutType.HorizontalFill,
            _ => false
        };

    /// <summary>
    /// Only EMPTY_LIST is understood; it is true for a list with no items.
    /// </summary>
    private bool ConvertListToBool(IList list, string strParam)
    {
        if (strParam == "EMPTY_LIST")
            return list.Count == 0;

        return false;
    }

    /// <summary>
    /// A null value gives true for these three keys and false for every other key.
    /// </summary>
    private bool ConvertNullToBool(string strParam) => strParam switch
    {
        "Save_For_Primary" => true,
        "NonOwnerIDCard" => true,
        "EMPTY_LIST" => true,
        _ => false
    };

    /// <summary>
    /// Non-int values are returned unchanged, not turned into false.
    /// </summary>
    private object ConvertParamInt(object value, int intParam)
    {
        switch (value)
        {
            case int val:
                return ConvertIntToBool(val, intParam);

            default:
                return value;
        }
    }

    /// <summary>
    /// Case order matters: null is tested first because no type pattern matches null, and any value
    /// implementing IList goes to the list helper before the Vehicle and Driver cases are tried.
    /// Unlisted types come back unchanged, so the binding may receive a non-bool.
    /// </summary>
    private object ConvertParamString(object value, string strParam)
    {
        switch (value)
        {
            case null:
                return ConvertNullToBool(strParam);

            case bool flag:
                return ConvertBoolToObject(flag, strParam);

            case int val:
                return ConvertIntToBool(val, strParam);

            case string val:
                return ConvertStringToBool(val, strParam);

            case StackOrientation orientation:
                return ConvertStackOrientationToBool(orientation, strParam);

            case IClaimDetail detailVM:
                return ConvertDetailVMToBool(detailVM, strParam);

            case LayoutType layoutType:
                return ConvertLayoutTypeToBool(layoutType, strParam);

            case CommonSubscriptions commonSubscriptions:
                return ConvertCommonSubscriptionsToBool(commonSubscriptions, strParam);

            case IList list:
                return ConvertListToBool(list, strParam);

            case Vehicle vehicle:
                return ConvertVehicleToBool(vehicle, strParam);

            case Driver driver:
                return ConvertDriverToBool(driver, strParam);

            default:
                return value;
        }
    }

    /// <summary>
    /// A null or empty value gives false; otherwise true only when the value is a string equal to
    /// tabParam.Param, so a non-string whose text matches still gives false.
    /// </summary>
    private object ConvertParamTab(object value, Tab tabParam)
    {
        if (string.IsNullOrEmpty(value?.ToString())) { return false; }

        return value is string str && str == tabParam.Param;
    }

    private bool ConvertStackOrientationToBool(StackOrientation orientation, string strParam)
        => strParam switch
        {
            "VERTICAL" => orientation == StackOrientation.Vertical,
            "HORIZONTAL" => orientation == StackOrientation.Horizontal,
            _ => false
        };

    /// <summary>
    /// IsEnabled and IsVisible need at least one non-whitespace character, so "  " gives false.
    /// Other keys compare against fixed labels exactly, case included; unknown keys give false.
    /// </summary>
    private bool ConvertStringToBool(string str, string strParam) => strParam switch
    {
        "IsEnabled" => !string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str),
        "IsVisible" => !string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str),
        "CheckValue" => str != "Witness",
        "CheckValue1" => str != "Witness",
        "AutomatedVoiceView" => str == "Automated Voice",
        "CommonView" => str != "Automated Voice",
        "PromotionalItemsView" => str == "Email Notifications",
        "Email_Entry" => str == "Email Notifications",
        "ListGroupAddButton" => str != "Automated Voice",
        "Phone_Entry" => str != "Email Notifications",
        "Non_Photo_ListPage" => str != "Accident Photos"
                             && str != "Police Report Photos"
                             && str != "Driver's License Photos",
        "Payment_Permission" => SetPaymentPermissions(str),
        _ => false,
    };

    /// <summary>
    /// Only VehicleViewIsVisible gives true; every other key, NonOwnerIDCard included, gives false.
    /// </summary>
    private bool ConvertVehicleToBool(Vehicle vehicle, string strParam)
        => strParam switch
        {
            "NonOwnerIDCard" => false,
            "VehicleViewIsVisible" => true,
            _ => false
        };

    /// <summary>
    /// Reads permissions from the current policy by status name: "Expired" needs IPRenewAllowed,
    /// either cancelled spelling needs both reinstate flags, active states need renew or payment
    /// permission, and an unlisted status falls back to PaymentAllowed.
    /// </summary>
    private bool SetPaymentPermissions(string policyStatusName) => policyStatusName switch
    {
        "InForce" or "Active" or "Renewal Offer" =>
            AppValues.Instance.PolicyDetails.PolicyInstance.IPRenewAllowed ||
            AppValues.Instance.PolicyDetails.PolicyInstance.PaymentAllowed,
        "Cancelled" or "Canceled" =>
            AppValues.Instance.PolicyDetails.PolicyInstance.IPReinstateAllowed &&
            AppValues.Instance.PolicyDetails.PolicyInstance.ReinstateAllowed,
        "Expired" => AppValues.Instance.PolicyDetails.PolicyInstance.IPRenewAllowed,
        _ => AppValues.Instance.PolicyDetails.PolicyInstance.PaymentAllowed,
    };
}
