/*
 * Defines a Xamarin.Forms content view whose layout comes entirely from its XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Tabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Billing : ContentView
    {
        public Billing()
        {
            // Builds the children declared in XAML; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
