using System;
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

        /// <summary>
        /// A null Source gives no image; otherwise the lookup goes through
        /// Tools.GetImageFromResources.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                // The resource name prefixes Resources.Images with the app's name and is
                // resolved in this extension's assembly.
                if (Source == null)
                {
                    return null;
                }

                return Tools.GetImageFromResources(Source);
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
