/*
 * A Xamarin.Forms content view whose layout is declared in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentConfirmationView : ContentView
    {
        public PaymentConfirmationView()
        {
            // Builds the elements declared in the XAML; named elements are usable only after this
            // call.
            InitializeComponent();
        }
    }
}
