/*
 * Turns a set of bound values into display text or data, chosen by a string converter parameter.
 * Convert checks the parameter, then ConvertParamString picks a case; most cases translate a key
 * through Tools.Translate, and the title cases first turn values[0] into a ContentViews member.
 * Tab names come from a static counter, so each result depends on how many calls came before.
 * Converting back always throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MiteDex.Enums;
using MiteDex.Helper.MarkupExtensions;
using Xamarin.Forms;

namespace MiteDex.Helper.Converters
{
    public class MultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string parameter throws rather than falling back.
            if (parameter is not string param) throw new NotImplementedException($"MultiConverter case is missing. {parameter}");

            return ConvertParamString(values, param);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException("MultiConverter ConvertBack() is called.");

        private object ConvertParamString(object[] values, string str)
        {
            // Cases read values by position with direct casts, so Vehicle_Driver_InfoPage and
            // Biometrics need a bool at values[0], and MasterPage_Title_Back also needs a bool at
            // values[1]; a missing or non-bool entry throws. An unlisted key also throws.
            return str switch
            {
                "TabName" => GetTabName(),
                "Vehicle_Driver_InfoPage" => Tools.Translate((bool)values[0] ? "L_Vehicle" : "L_Driver"),
                "ContactsList" => new Dictionary<string, string>
                                {
                                    [Tools.Translate("L_General_Help")] = "(800) 555-0100",
                                    [Tools.Translate("L_Claims")] = "(630) 555-0101",
                                    [Tools.Translate("L_Agent")] = AppValues.Instance?.PolicyDetails?.PolicyInstance?.AgencyInfo?.WorkPhone?.GetNumber()
                                },
                "Biometrics" => (bool)values[0] ? Tools.Translate("L_On") : Tools.Translate("L_Off"),
                "MasterPage_Title" => MasterPageTitle(Tools.ConvertToEnum<ContentViews>(values[0])),
                "MasterPage_Title_Back" => (bool)values[1] ? MasterBackPageTitle(Tools.ConvertToEnum<ContentViews>(values[0])) : Tools.Translate("L_Menu"),
                _ => throw new NotImplementedException($"ConvertParamString case in MultiConverter is missing. {str}")
            };
        }

        private static List<string> tabNamesList = new List<string> { "Details", "Billing", "Claims" };
        /// <summary>
        /// Shared across all instances, so successive calls cycle Details, Billing, Claims in call
        /// order, not per tab.
        /// </summary>
        private static int count;

        private object GetTabName()
        {
            // Resets after the third name, keeping the index within the three-item list.
            if (count >= 3) count = 0;

            // The counter is raised before the read, so the index is count - 1. Starting from 0,
            // the first call gives Details. After Claims the count is 3, so the next call resets
            // it and returns Details again.
            count++;

            return tabNamesList.ElementAt(count - 1);
        }

        /// <summary>
        /// On the back-title path Home gets its own title instead of the empty one.
        /// </summary>
        private string MasterBackPageTitle(ContentViews currentContentView) => currentContentView == ContentViews.Home ? Tools.Translate("L_Home") : MasterPageTitle(currentContentView);

        private string MasterPageTitle(ContentViews currentContentView)
        {
            // Views not listed here translate "L_" plus the enum member name, so each of those
            // members needs a translation key of that form.
            return currentContentView switch
            {
                ContentViews.NULL or ContentViews.Home => string.Empty,
                ContentViews.ContactUs => Tools.Translate("L_Contact_Us"),
                ContentViews.NewRelease => Tools.Translate("L_Whats_New"),
                _ => Tools.Translate($"L_{currentContentView}"),
            };
        }
    }
}
