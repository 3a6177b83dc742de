/*
 * Converts strings and doubles into grid row heights and spacing values, keyed by a string
 * parameter. Any other parameter or value type passes the value through unchanged. A row height of
 * zero collapses the row, while Auto sizes it to its content.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace MiteDex.Helper.Converters
{
  public class SizeConverter : IValueConverter
  {
    private static GridLength _gridLength = new GridLength(0);

    public object Convert(object value, Type targetType, object parameter,
      CultureInfo culture)
    {
      if (parameter is string param)
      {
        return ConvertParamString(value, param);
      }
      else
      {
        return value;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter,
      CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    private object ConvertParamString(object value, string param)
    {
      switch (value)
      {
        case string svalue:
          return ModifyString(svalue, param);

        case double doubleValue:
          return ConvertDoubleToObject(doubleValue, param);

        default:
          return value;
      }
    }

    /// <summary>
    /// A negative value gives an Auto row, and otherwise the row is 1.2 times the value, so 20
    /// gives an absolute height of 24. Other params return the double unchanged.
    /// </summary>
    private object ConvertDoubleToObject(double dValue, string param)
    {
      switch (param)
      {
        case "Payment_Card_Type_Row":
          if (dValue < 0)
            return GridLength.Auto;
          else
            return new GridLength(1.2 * dValue, GridUnitType.Absolute);

        default:
          break;
      }
      return dValue;
    }

    /// <summary>
    /// The codes are compared case-sensitively, and a null value falls to the default arm. For
    /// example, "UT" collapses MPLimit but shows WorkLossBenefitsWaiver. WorkLossBenefitsWaiver,
    /// UMPDDeductible and SafetyEquipment are shown only for their listed codes, while the other
    /// limit rows are hidden only for theirs.
    /// </summary>
    private object ModifyString(string value, string param)
    {
      switch (param)
      {
        case "UIMBILimit":
          return value switch
          {
            "IL" => (GridLength)0,
            "TX" => (GridLength)0,
            "OK" => (GridLength)0,
            "CO" => (GridLength)0,
            _ => GridLength.Auto
          };
        case "MPLimit":
          return value == "UT" ? (GridLength)0 : GridLength.Auto;
        case "PIPLimit":
          return value switch
          {
            "IL" => (GridLength)0,
            "IN" => (GridLength)0,
            "OK" => (GridLength)0,
            "AZ" => (GridLength)0,
            "CO" => (GridLength)0,
            _ => GridLength.Auto
          };
        case "WorkLossBenefitsWaiver":
          return value == "UT" ? GridLength.Auto : (GridLength)0;
        case "UMPDDeductible":
          return value switch
          {
            "IN" => GridLength.Auto,
            "CO" => GridLength.Auto,
            _ => (GridLength)0
          };
        case "SafetyEquipment":
          return value == "AZ" ? GridLength.Auto : (GridLength)0;
        case "UMPDLimit":
          return value switch
          {
            "OK" => (GridLength)0,
            "AZ" => (GridLength)0,
            "CO" => (GridLength)0,
            _ => GridLength.Auto
          };

        // Matching is case-insensitive through ToLower. A null value gives the spacing resource,
        // and this case returns a double where the others return a GridLength.
        case "Label_Spacing":
          return value?.ToLower() switch
          {
            "future" or "history" or "quote" => (double)0,
            _ => Tools.Appdouble["Spacing_Label"]
          };

        case "PolicyStatus_Row":
          return value?.ToLower() switch
          {
            "future" or "history" or "quote" => (GridLength)0,
            _ => GridLength.Auto
          };
        default:
          return value;
      }
    }
  }
}
