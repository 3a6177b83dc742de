using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Helper.MarkupExtensions
{
    /// <summary>
    /// Binds one way to the translated text of a key, as in {M:T L_Submit}; the binding follows
    /// language changes. FormatParameter, when set, fills the {0} of the text.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public string FormatParameter { get; set; }

        /// <summary>
        /// Does not use the service provider, so code may pass null.
        /// </summary>
        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding("[" + Text + "]", BindingMode.OneWay,
                FormatParameter == null ? null : new FormatConverter(), FormatParameter,
                source: Translator.Instance);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        /// <summary>
        /// Puts the parameter into the translated text with string.Format.
        /// </summary>
        private class FormatConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return string.Format((string)value, parameter);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
