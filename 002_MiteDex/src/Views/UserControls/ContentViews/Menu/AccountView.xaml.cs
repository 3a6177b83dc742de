using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views/UserControls/ContentViews/Menu/AccountView.xaml")]
    public partial class AccountView : ContentView
    {
        public AccountView()
        {
            // Builds the child views declared in the markup; named elements are null before this
            // call.
            InitializeComponent();
        }
    }
}
