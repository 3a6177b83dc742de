/*
 * A Grid whose layout is declared in compiled XAML and built on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MiteDex.Views.UserControls.ContentViews.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressInfo : Grid
    {
        public AddressInfo()
        {
            // Without this call, the Grid gets none of its XAML-declared children.
            InitializeComponent();
        }
    }
}
