/*
 * Picks colors for XAML bindings based on the converter parameter. A string parameter selects a
 * named rule in ConvertStringParam. A ListPage parameter returns a color and also swaps that
 * page's "listBackgroundStyle" resource. Colors come from the shared Tools.AppColor lookup, and
 * any other parameter, including null, passes the bound value through unchanged.
 */
using System;
using System.Globalization;
using MiteDex.Enums;
using MiteDex.Helper.MarkupExtensions;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace MiteDex.Helper.Converters
{
    public class ColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (parameter)
            {
                case string str:
                    return ConvertStringParam(str, value);
                case Views.TabClaims.ListPage listPage:
                    return ConvertLisPageParam(listPage, value);
                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException("ColorConverter ConverterBack() is called.");

        private Xamarin.Forms.Color ConvertLisPageParam(Views.TabClaims.ListPage listPage, object value)
        {
            // Only a boxed int equal to 0 takes the gray path; null, other numeric types and
            // nonzero ints take the other path. Both paths write the page resource before
            // returning, so evaluating this binding changes the page's style as a side effect.
            if (value is int number && number == 0)
            {
                listPage.Resources["listBackgroundStyle"] = listPage.Resources["grayBG"];

                return Tools.AppColor["M_Gray1"];
            }

            listPage.Resources["listBackgroundStyle"] = listPage.Resources["m_BG"];

            return Tools.AppColor["M_Background"];
        }

        private object ConvertStringParam(string str, object value)
        {
            switch (str)
            {
                case "Policy_Status":

                    return SetPolicyStatusColor(value as string);
                case "AddOrSave":

                    // Only null gives G_Blue; any non-null value, even an empty string, gives
                    // G_DarkGreen.
                    return value == null ? Tools.AppColor["G_Blue"] : Tools.AppColor["G_DarkGreen"];
                case "LoadingMessage":
                    // Matching is exact and case-sensitive, so "success!" or a null message falls
                    // to black.
                    switch (value as string)
                    {
                        case "Success!":

                            return Tools.AppColor["G_DarkGreen"];
                        case "Failed!":

                            return Tools.AppColor["G_Falcon_HighlightRed"];
                        default:

                            return Xamarin.Forms.Color.Black;
                    }
                case "IsEnabled":

                    // Only an empty string gives gray; null fails the string pattern and so gets
                    // the theme icon color.
                    return value is string status && string.IsNullOrEmpty(status) ? Tools.AppColor["G_DarkGray"] : Tools.AppColor["M_Theme_Icon"];
                case "LIST_BACKGROUND":

                    return value is int number && number == 0 ? Tools.AppColor["M_Gray1"] : Tools.AppColor["M_Background"];
                default:

                    return value;
            }
        }

        private Xamarin.Forms.Color SetPolicyStatusColor(string policyStatus)
        {
            // Lowercasing makes matching case-insensitive, so "Active" maps to green; null skips
            // ToLower and lands on the default blue.
            switch (policyStatus?.ToLower())
            {
                case "cancel pending":

                    return Tools.AppColor["G_Orange"];
                case "canceled":

                    // The shared crash-property dictionary is cleared first so keys from earlier
                    // reports are not sent with this one. It reads
                    // AppValues.Instance.PolicyDetails.PolicyInstance, so that chain is expected
                    // to be non-null here. It then returns the same red as "cancelled".
                    Tools.CrashProperties.Clear();
                    Tools.CrashProperties["PolicyStatus.Label"] = policyStatus ?? "";
                    Tools.CrashProperties["PolicyNumber"] = AppValues.Instance.PolicyDetails.PolicyInstance.InsuranceNumber ?? "";
                    Crashes.TrackError(new Exception("Difference in label."), Tools.CrashProperties);

                    return Tools.AppColor["M_HighlightRed"];
                case "cancelled":

                    return Tools.AppColor["M_HighlightRed"];
                case "expired":

                    return Tools.AppColor["M_Gray3"];
                case "active":

                    return Tools.AppColor["M_Green"];
                case "pending":

                    return Tools.AppColor["M_Yellow"];
                default:

                    return Tools.AppColor["G_Blue"];
            }
        }
    }
}
