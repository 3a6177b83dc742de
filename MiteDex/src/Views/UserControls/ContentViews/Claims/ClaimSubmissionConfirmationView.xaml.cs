/*
 * Code-behind for a Xamarin.Forms content view whose markup is compiled from XAML at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimSubmissionConfirmationView : ContentView
    {
        public ClaimSubmissionConfirmationView()
        {
            // Builds the XAML layout; named elements stay unset until this call completes.
            InitializeComponent();
        }
    }
}
