using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Helper.Fonts;

namespace MiteDex.Views.TabClaims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewClaimPage : ContentPage
    {
        /// <summary>
        /// Loads the compiled XAML layout.
        /// </summary>
        public NewClaimPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so navigation is blocked only while
            // the shared activity indicator is active.
            return MiteDex.Helper.MarkupExtensions.ActivityIndicator.Instance.IsActive;
        }
    }
}
