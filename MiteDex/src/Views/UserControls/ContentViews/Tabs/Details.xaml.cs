/*
 * Supplies a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Tabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Details : ContentView
    {
        public Details()
        {
            // Builds the child elements declared in XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
