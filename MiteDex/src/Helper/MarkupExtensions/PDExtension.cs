using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Helper.MarkupExtensions
{
    /// <summary>
    /// Binds one way to a path on the shared AppValues (policy details, states, lookup policies),
    /// as in {M:PD PolicyDetails.PolicyInstance.InsuranceNumber}; a null Text is replaced with an
    /// empty path.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class PDExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public object TargetNullValue { get; set; }

        public object FallbackValue { get; set; }

        /// <summary>
        /// The service provider is not used, so code may pass null.
        /// </summary>
        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            var binding = new Binding
            {
                Mode = BindingMode.OneWay,
                Path = Text ?? string.Empty,
                Source = AppValues.Instance,
                Converter = Converter,
                ConverterParameter = ConverterParameter,
                TargetNullValue = TargetNullValue,
                FallbackValue = FallbackValue
            };
            return binding;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
