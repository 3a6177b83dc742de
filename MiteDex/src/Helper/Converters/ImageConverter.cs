/*
 * Chooses the icon for the device's authentication method from an AuthenticationTypes value,
 * loading the image through Tools.GetImageFromResources. Conversion is one-way only.
 */
using MiteDex.Enums;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MiteDex.Helper.Converters
{
    internal class ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-enum values, including null, are returned as is; enum members not listed below
            // fall back to the passcode image.
            if (value is not AuthenticationTypes result) return value;

            return result switch
            {
                AuthenticationTypes.TouchID => Tools.GetImageFromResources("touchid.png"),
                AuthenticationTypes.FaceID => Tools.GetImageFromResources("faceid.png"),
                AuthenticationTypes.Fingerprint => Tools.GetImageFromResources("fingerprint.png"),
                _ => Tools.GetImageFromResources("passcode.png")
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
