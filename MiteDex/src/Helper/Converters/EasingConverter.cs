/*
 * Lets XAML name an Easing as a string: "SpringOut" and "Linear" map to the built-in Easing
 * values, and any other string is handed to the base TypeConverter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Helper.Converters
{
    [TypeConversion(typeof(Easing))]
    public class EasingConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            switch (value)
            {
                case "SpringOut":
                    return Easing.SpringOut;
                case "Linear":
                    return Easing.Linear;
                default:
                    return base.ConvertFromInvariantString(value);
            }
        }
    }
}
