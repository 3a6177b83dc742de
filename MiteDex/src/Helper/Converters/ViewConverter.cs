using MiteDex.Enums;
using MiteDex.ViewModels.TabBilling;
using MiteDex.ViewModels.TabClaims;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MiteDex.Helper.Converters
{
    public class ViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values of any other type are returned unchanged.
            return value is ContentViews contentViewEnum ? ConvertContentViewEnumToView(contentViewEnum, parameter as string) :
                   value is PaymentVM ? Tools.PageFactory.GetContentView(ContentViews.PaymentConfirmation) :
                   value is NewClaimVM ? Tools.PageFactory.GetContentView(ContentViews.ClaimSubmissionConfirmation) :
                   value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: binding this converter TwoWay throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the "MENU" and "Claim_DetailPage" parameters return a view. It is the inner Content
        /// of the cached ContentView, and NULL maps to null, which shows nothing.
        /// </summary>
        private View ConvertContentViewEnumToView(ContentViews contentViewEnum, string parameter)
        {
            if (parameter is ("MENU" or "Claim_DetailPage"))
            {
                return contentViewEnum is ContentViews.NULL ? null : Tools.PageFactory.GetContentView(contentViewEnum)?.Content;
            }
            return null;
        }
    }
}
