/*
 * Code-behind for a StackLayout whose child views are declared in compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Misc.ListViewTemplates.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderView : Xamarin.Forms.StackLayout {
        public HeaderView()
        {
            // Builds the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
