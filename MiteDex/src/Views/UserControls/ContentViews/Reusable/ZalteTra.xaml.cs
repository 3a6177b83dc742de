using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZalteTra : Grid
    {
        public ZalteTra()
        {
            // Builds the image, whose AppThemeBinding picks the light or dark logo.
            InitializeComponent();
        }
    }
}
