using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverView : ContentView
    {
        /// <summary>
        /// Layout comes from the paired XAML file, compiled at build time.
        /// </summary>
        public DriverView()
        {
            // Must run first; named XAML elements are null until it returns.
            InitializeComponent();
        }
    }
}
