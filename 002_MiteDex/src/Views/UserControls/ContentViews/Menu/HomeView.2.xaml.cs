using MiteDex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : ContentView
    {
        public HomeView()
        {
            // Builds the compiled layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
