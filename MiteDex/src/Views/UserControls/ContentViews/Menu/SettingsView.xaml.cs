/*
 * Code-behind for a content view whose layout lives in its paired XAML file, which is compiled at
 * build time.
 */
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentView
    {
        public SettingsView()
        {
            // Builds the child elements declared in the XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}
