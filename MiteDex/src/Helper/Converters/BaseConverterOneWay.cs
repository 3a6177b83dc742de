using System;
using System.Globalization;
using Xamarin.Forms;

namespace MiteDex.Helper.Converters
{
    /// <summary>
    /// One-way converter from TFrom to TTo: a value of another type gives DefaultConvertReturnValue,
    /// and converting back is not supported.
    /// </summary>
    public abstract class BaseConverterOneWay<TFrom, TTo> : IValueConverter
    {
        public virtual TTo DefaultConvertReturnValue { get; set; }

        public abstract TTo ConverterFunction(TFrom value);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is TFrom from ? ConverterFunction(from) : DefaultConvertReturnValue;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException($"{GetType().Name} converts one way only.");
    }
}
