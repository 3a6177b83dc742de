/*
 * Code-behind for a XAML-defined content view that adds no logic beyond loading its compiled
 * markup.
 */
using MiteDex.Views.UserControls.ContentViews.Reusable;
using Xamarin.Forms.Xaml;
using MiteDex.Helper.MarkupExtensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MiteDex.Views.UserControls.ContentViews.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PassengerView : ContentView
    {
        public PassengerView()
        {
            // Builds the XAML element tree, so named child fields stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
