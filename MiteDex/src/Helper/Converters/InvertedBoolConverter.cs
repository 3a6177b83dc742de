/*
 * Turns a one-way bool binding into its negation, giving true when no value converts.
 */
using Xamarin.Forms;

namespace MiteDex.Helper.Converters
{
    public class InvertedBoolConverter : BaseConverterOneWay<bool, bool>
    {
        public override bool DefaultConvertReturnValue { get; set; } = true;

        public override bool ConverterFunction(bool value)
        {
            return !value;
        }
    }
}
