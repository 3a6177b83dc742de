/*
 * Shows a confirmation screen whose tick icon springs from hidden to full size the first time the
 * page appears, and which ignores the back button.
 */
using MiteDex.Helper;
using MiteDex.ViewModels.Misc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.Misc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : ContentPage
    {
        #region DATA_MEMBERS
        public ConfirmationVM VM;

        private bool animate;
        #endregion

        public ConfirmationPage()
        {
            InitializeComponent();
            // Read after InitializeComponent so any binding context set in the XAML is in place; a
            // context of another type makes this cast throw.
            VM = (ConfirmationVM)BindingContext;
            tickIcon.Scale = 0;
            animate = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Tools.TryInvokeOnMainThreadAsync(() =>
            {
                if (animate)
                {
                    tickIcon.ScaleTo(1, 1250, Easing.SpringOut);
                    // Cleared so that a later reappearance doesn't replay the animation.
                    animate = false;
                }
            });
        }

        /// <summary>
        /// Returning true consumes the back press, so the user can't leave by it.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
