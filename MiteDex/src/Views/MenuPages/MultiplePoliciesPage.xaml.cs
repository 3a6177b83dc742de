/*
 * Code-behind for a page that hands its navigation to its view model and blocks the back button
 * while the shared activity indicator is active.
 */
using MiteDex.ViewModels.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.MenuPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiplePoliciesPage : ContentPage
    {
        public MultiplePoliciesVM VM;

        public MultiplePoliciesPage()
        {
            InitializeComponent();

            // This runs after InitializeComponent so that any binding context set in the XAML
            // exists; if it is not a MultiplePoliciesVM, VM is null and the next line throws.
            VM = (BindingContext as MultiplePoliciesVM);
            VM.CurrentContentPageNavigation = Navigation;
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning false lets the default back navigation proceed.
            if (Helper.MarkupExtensions.ActivityIndicator.Instance.IsActive)
            {
                return true; // Do not navigate back
            }
            else
                return false;
        }
    }
}
