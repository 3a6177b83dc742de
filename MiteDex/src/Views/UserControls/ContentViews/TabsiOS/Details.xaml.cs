/*
 * A Xamarin.Forms content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MiteDex.Views.UserControls.ContentViews.TabsiOS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Details : ContentView
    {
        public Details()
        {
            // Builds the XAML-declared content; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
