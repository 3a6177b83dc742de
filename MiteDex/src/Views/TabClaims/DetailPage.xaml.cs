using MiteDex.ViewModels.TabClaims;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.TabClaims
{
    /// <summary>
    /// Modal editor of one claim detail (vehicle, driver, passenger, witness, injured person or
    /// other vehicle); the view shown follows DetailVM.CurrentSelectedView.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPage : ContentPage
    {
        public DetailVM VM { get; }

        public DetailPage()
        {
            InitializeComponent();

            // BindingContext is the DetailVM the XAML creates, so the cast only holds after
            // InitializeComponent. DetailVM closes this page through CurrentNavigation.
            VM = (DetailVM)BindingContext;
            VM.CurrentNavigation = Navigation;
        }
    }
}
