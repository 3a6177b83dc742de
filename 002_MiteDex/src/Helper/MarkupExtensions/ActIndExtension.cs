using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Helper.MarkupExtensions
{
    /// <summary>
    /// Lets XAML give the path as the unnamed argument, as in {M:ActIndExtension IsActive}.
    /// </summary>
    [ContentProperty("Text")]
    public class ActIndExtension : IMarkupExtension<BindingBase>, IValueProvider
    {
        public string Text { get; set; }
        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        /// <summary>
        /// Without a converter the binding is a plain path, so ConverterParameter is ignored.
        /// </summary>
        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            if (Converter == null)
                return new Binding(path: Text);
            else
                return new Binding(path: Text,converter: Converter, converterParameter: ConverterParameter);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        object IValueProvider.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
