/*
 * Turns list taps and command parameters into command arguments. A tapped item is unwrapped from
 * its event args, and certain string parameters wrap the value in a key/value pair keyed by that
 * parameter.
 */
using MiteDex.Interfaces.Internal;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace MiteDex.Helper.Converters
{
    public class EventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Checked before the parameter, so a tap always yields the tapped item whatever
            // parameter is given.
            if (value is ItemTappedEventArgs eventArgsValue) return eventArgsValue.Item;
            if (parameter is string parameterAsString) switch (parameterAsString)
                {
                    case "DELETE_LIST_ITEM":
                        if (value is IClaimDetail claimDetail)
                        return new KeyValuePair<string, IClaimDetail>(parameterAsString, claimDetail);

                        return value;
                    case "MAKE_PAYMENT_NOW" or "SUBMIT_CLAIM":
           
                        return new KeyValuePair<string, object>(parameterAsString, value);
                    default:
                        // Unknown string parameters give null, as do non-string parameters below.
                        return null;
                }
          

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException("EventArgsConverter ConvertBack is called.");
    }
}
