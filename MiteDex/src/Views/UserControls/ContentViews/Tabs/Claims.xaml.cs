/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML and compiled at
 * build time.
 */
using MiteDex.Helper.MarkupExtensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Tabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Claims : ContentView
    {
        public Claims()
        {
            // Builds the views declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
