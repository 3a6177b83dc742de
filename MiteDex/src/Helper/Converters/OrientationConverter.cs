/*
 * Maps a bool to text alignment, or a measured width to a stack orientation, as chosen by the
 * parameter; ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MiteDex.Helper.Converters
{
  public class OrientationConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter,
      CultureInfo culture)
    {
      if (parameter is "TextAlignment")
      {
        if (value is bool boolValue)
        {
          return boolValue ? TextAlignment.Start : TextAlignment.Center;
        }
        else
        {
          return TextAlignment.Start;
        }
      }

      if (value is double width
          && parameter is StackLayout stack)
      {
        // Width 50 keeps a vertical stack vertical, and width 30 turns a horizontal stack
        // vertical. Width 30 on a vertical stack, exactly 40, 0, or 50 on a horizontal stack all
        // give Horizontal.
        if (width > 40
            && stack.Orientation == StackOrientation.Vertical)
          return stack.Orientation;
        else if (width > 0
                 && width < 40
                 && stack.Orientation == StackOrientation.Horizontal)
          return StackOrientation.Vertical;
        else
          return StackOrientation.Horizontal;
      }

      return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter,
      CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
