/*
 * A Xamarin.Forms content view whose layout is defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewReleaseView : ContentView
    {
        public NewReleaseView()
        {
            // Loads the XAML-defined content; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
