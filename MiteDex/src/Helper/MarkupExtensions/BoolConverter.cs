using System;
using System.Globalization;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace MiteDex.Helper.MarkupExtensions
{
    /// <summary>
    /// Converter
    /// </summary>
    [ContentProperty("InternalConverter")]
    public sealed class BoolConverter : IValueConverter
    {

        
        /// <summary>
        /// Value if true
        /// </summary>
        public object TrueValue { get; set; }

        /// <summary>
        /// Value if false
        /// </summary>
        public object FalseValue { get; set; }
        /// <summary>
        /// Internal converter object
        /// </summary>
        public object InternalConverter { get; set; }
        /// <summary>
        /// Gets the internal target type.
        /// </summary>
        /// <value>The type of the internal target.</value>
        private Type InternalTargetType { get; set; }
        
        public BoolConverter()
        {

            // Starts as a plain object that is neither converter kind, so the fallback returns the
            // raw string until XAML sets real content.
            this.InternalConverter = new object();

        }



        /// <summary>
        ///  Converts the value.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws an InvalidCastException when value is null or not a bool, so bindings must
            // supply a real bool.
            var boolvalue = (bool)value;

            // Stored on the instance so ResolveStringValue can read it; concurrent conversions to
            // different target types can see each other's value.
            this.InternalTargetType = targetType;


            object result;
            if (boolvalue)
            {
                // Only string values are parsed into the target type; any other object is returned
                // as set, which lets XAML supply ready-made values.
                if (this.TrueValue is string)
                {
                    result = ResolveStringValue(this.TrueValue as string, culture);
                }
                else
                {
                    result = (this.TrueValue);
                }
            }
            else
            {
                if (this.FalseValue is string)
                {
                    result = ResolveStringValue(this.FalseValue as string, culture);
                }
                else
                {
                    result = (this.FalseValue);
                }
            }

            return result;
        }
        /// <summary>
        /// Resolves the string value.
        /// </summary>
        /// <returns>The string value.</returns>
        /// <param name="value">Value.</param>
        /// <param name="culture">Culture.</param>
        private object ResolveStringValue(string value, CultureInfo culture)
        {
            var targetType = this.InternalTargetType;

            // A markup-extension result takes priority over type conversion; a null result falls
            // through to the type converter.
            var markupResult = TryParseMarkupExtension(value);
            if (markupResult != null)
            {
                return markupResult;
            }

            try
            {
                // Throws when the target type is null, which routes to the catch block below.
                var conv = System.ComponentModel.TypeDescriptor.GetConverter(this.InternalTargetType);
                if (conv != null)
                {
                    // Parses with the invariant culture, so "1.5" reads the same whatever the
                    // device language is.
                    return conv.ConvertFromInvariantString(value);
                }
                else
                {
                    return System.Convert.ChangeType(value, this.InternalTargetType);
                }
            }
            catch
            {
                // Any conversion failure lands here; the internal converter is tried first as an
                // IValueConverter, then as a markup extension.
                var internalConverter = this.InternalConverter as IValueConverter;
                if (internalConverter != null)
                {
                    return internalConverter.Convert(value, targetType, null, culture);
                }

                var provideValue = this.InternalConverter as IExtendedMarkupExtension<string>;
                if (provideValue != null)
                {
                    return provideValue.ProvideValue(value);
                }

                // Last resort returns the raw string, so a failed parse never throws out of the
                // binding.
                return value;
            }
        }

        /// <summary>
        /// Converters're the back.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Returns true only when the value equals TrueValue, a string TrueValue read as the
            // same typed value that Convert gives; anything else, including FalseValue or null,
            // maps to false.
            return object.Equals(value, this.TrueValue is string trueString ? ResolveStringValue(trueString, culture) : this.TrueValue);
        }

        /// <summary>
        /// No markup-extension syntax is recognised in the values, so this gives null and the
        /// caller falls through to the type converter.
        /// </summary>
        /// <param name="value">Value.</param>
        private object TryParseMarkupExtension(string value)
        {
            return null;
        }
    }

    /// <summary>
    /// A markup extension that provides its value from a given input rather than a service provider.
    /// </summary>
    public interface IExtendedMarkupExtension<T>
    {
        object ProvideValue(T value);
    }

}
