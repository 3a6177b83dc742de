/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuView : ContentView
    {
        public MenuView()
        {
            // Builds the elements declared in the paired XAML, so none exist before this call.
            InitializeComponent ();
        }
    }
}
