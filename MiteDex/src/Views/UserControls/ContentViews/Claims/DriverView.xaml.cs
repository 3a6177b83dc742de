namespace MiteDex.Views.UserControls.ContentViews.Claims
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DriverView : Xamarin.Forms.ContentView
    {
        /// <summary>
        /// Code-behind for the XAML layout; the attribute above compiles it at build time.
        /// </summary>
        public DriverView()
        {
            // Builds the child views from the layout; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
