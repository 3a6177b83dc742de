/*
 * Code-behind for a Xamarin.Forms view whose layout is defined in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsView : ContentView
    {
        public ContactUsView()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();

        }
    }
}
