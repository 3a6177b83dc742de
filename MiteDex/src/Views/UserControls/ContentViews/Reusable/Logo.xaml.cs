/*
 * A reusable logo laid out as a Grid, its content declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Logo : Grid
    {
        public Logo()
        {
            // Without this call, the children declared in XAML are never created.
            InitializeComponent();
        }
    }
}
