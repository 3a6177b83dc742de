using System;
using MiteDex.Helper.Constants;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Helper.MarkupExtensions
{
    /// <summary>
    /// Source is the content property, so XAML can write the file name positionally, for example
    /// {M:ImageResource IxdeLio_Logo.png}.
    /// </summary>
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                // The resource name prefixes Resources.Images with AppConstants.APP_NAME and is
                // resolved in this extension's assembly.
                return ImageSource.FromResource(
                    $"{AppConstants.APP_NAME}.Resources.Images.{this.Source}",
                    this.GetType().Assembly);
            }
            catch (Exception e)
            {
                // The failure is reported, then rethrown so XAML loading still fails.
                Crashes.TrackError(e);
                throw;
            }
        }
    }
}
