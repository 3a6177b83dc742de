/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Claims
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class VehicleView : ContentView
    {
        public VehicleView()
        {
            // Builds the view's XAML-defined elements; named fields stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
