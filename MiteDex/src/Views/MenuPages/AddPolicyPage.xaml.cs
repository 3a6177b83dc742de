/*
 * Page that takes its view model from the binding context, hands it this page's navigation, and
 * ignores the hardware back button while the shared activity indicator is active.
 */
#region

using MiteDex.Helper.MarkupExtensions;
using MiteDex.ViewModels.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace MiteDex.Views.MenuPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPolicyPage : ContentPage
    {
        #region Binding Context

        public AddPolicyVM VM;

        #endregion

        #region Constructor

        public AddPolicyPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent; a binding context that is not an AddPolicyVM makes
            // this cast throw.
            VM = (AddPolicyVM) BindingContext;
            VM.CurrentContentPageNavigation = Navigation;
        }

        #endregion
        

        /// <summary>
        /// Returning true cancels back navigation, so back only works while no activity is shown.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //when the device back hardware button is pressed
            return Helper.MarkupExtensions.ActivityIndicator.Instance.IsActive;
        }
    }
}
