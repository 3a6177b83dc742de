using MiteDex.ViewModels.TabClaims;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.TabClaims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewClaimPage : ContentPage
    {
        /// <summary>
        /// Code-behind only builds the XAML layout; claim logic stays outside this page.
        /// </summary>
        public NewClaimPage()
        {
            // Must run before any named XAML element is touched, or those fields stay null.
            InitializeComponent();
        }
    }
}
