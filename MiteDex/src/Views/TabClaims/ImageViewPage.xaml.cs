/*
 * Code-behind for an image page that takes its view model from the page's binding context and
 * gives it the page's navigation.
 */
using MiteDex.ViewModels.TabClaims;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.TabClaims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewPage : ContentPage
    {
        public ImageViewVM VM { get; }
        public ImageViewPage()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which is where the XAML can set BindingContext; the
            // cast throws if the context is some other type.
            VM = (ImageViewVM)BindingContext;
            VM.CurrentContentPageNavigation = Navigation;
        }
    }
}
