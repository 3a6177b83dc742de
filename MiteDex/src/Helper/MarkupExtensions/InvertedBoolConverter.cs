using System.Globalization;
using System;
using Xamarin.Forms;

namespace MiteDex.Helper.MarkupExtensions
{
    /// <summary>
    /// Inverted Boolean Converter
    /// </summary>
    public class InvertedBoolConverter : IValueConverter
    {

        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        /// <param name='value'>
        /// Value.
        /// </param>
        /// <param name='targetType'>
        /// Target type.
        /// </param>
        /// <param name='parameter'>
        /// Parameter.
        /// </param>
        /// <param name='culture'>
        /// Culture.
        /// </param>

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-bool input, including null, yields false rather than throwing.
            if (value is bool)
            {
                return !(bool)value;
            }
            return false;
        }

        /// <summary>
        /// Converters're the back.
        /// </summary>
        /// <param name='value'>
        /// Value.
        /// </param>
        /// <param name='targetType'>
        /// Target type.
        /// </param>
        /// <param name='parameter'>
        /// Parameter.
        /// </param>
        /// <param name='culture'>
        /// Culture.
        /// </param>

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Inversion is its own inverse, so the reverse direction reuses Convert.
            return Convert(value, targetType, parameter, culture);

        }

    }
}
