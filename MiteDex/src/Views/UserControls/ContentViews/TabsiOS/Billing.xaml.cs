/*
 * Xamarin.Forms view whose layout comes entirely from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.TabsiOS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Billing : ContentView
    {
        public Billing ()
        {
            // Builds the XAML-declared elements; without this call the view stays empty.
            this.InitializeComponent ();
        }
    }
}
