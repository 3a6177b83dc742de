/*
 * Derives font sizes and spacing from bound values, with a string parameter naming the rule.
 * Doubles are scaled and capped by entries in Tools.Appdouble, while null and string values map to
 * fixed spacing. Without a string parameter the value passes through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MiteDex.Helper.Converters
{
    internal class FontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is not string param) return value;

            return ConvertParamString(value, param);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        /// <summary>
        /// For a null value, "Spacing" gets 0 and every other parameter gets the Spacing_Label
        /// size.
        /// </summary>
        private double ConvertNullToDouble(string param) => param == "Spacing" ? 0 : Tools.Appdouble["Spacing_Label"];

        private double ConvertParamString(object value, string param)
        {
            switch (value)
            {
                case null:
                    return ConvertNullToDouble(param);
                case double doubleValue:
                    return ModifyDouble(doubleValue, param);
                case string str:
                    return ConvertStringToDouble(str, param);
                default:
                    // Values of other types, such as a boxed int, give 0.
                    return 0;
            };
        }

        private double ConvertStringToDouble(string str, string param)
        {
            // The parameter plays no part here: an empty string gives 0 and any other text gives
            // the Spacing_Label size.
            return (param, str) switch
            {
                (_, var s) when s == string.Empty => 0,
                _ => Tools.Appdouble["Spacing_Label"]

            };
        }

        private double ModifyDouble(double d, string param)
        {
            // Scaled results are capped; for example, FalconButtonFontSize with d = 50 gives 10,
            // which is used only if it is not above Font_Small. Zero or negative d takes the fixed
            // fallback in the following arm. ICON_SIZE and LABEL_SIZE scale only above 1, so 40
            // gives 10 and 5. Smaller values and unknown parameters return d unchanged.
            return param switch
            {
                "FalconButtonFontSize" when d > 0 => d * 0.2 is var modified && modified <= Tools.Appdouble["Font_Small"] ? modified : Tools.Appdouble["Font_Small"],
                "FalconButtonFontSize" => 0,
                "IDCard_Heading" when d > 0 => d / 7 is var modified && modified <= Tools.Appdouble["Font_Micro"] ? modified : Tools.Appdouble["Font_Micro"],
                "IDCard_Heading" => Tools.Appdouble["Font_Medium"],
                "IDCard_Data" when d > 0 => d / 32 is var modified && modified <= Tools.Appdouble["Font_Micro"] ? modified : Tools.Appdouble["Font_Micro"],
                "IDCard_Data" => 0,
                "ICON_SIZE" when d > 1 => d * 0.25,
                "LABEL_SIZE" when d > 1 => d * 0.125,
                _ => d
            };
        }
    }
}
