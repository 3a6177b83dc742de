using MiteDex.ViewModels.TabClaims;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.TabClaims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewClaimPage : ContentPage
    {
        public NewClaimPage()
        {
            // Also creates the NewClaimVM binding context declared in the XAML.
            InitializeComponent();
        }
    }
}
