/*
 * Grid-based view whose constructor loads its XAML layout, compiled at build time; it adds no
 * behavior of its own.
 */
using MiteDex.Helper.MarkupExtensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Misc.ListViewTemplates.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemView : Grid
    {
        public ItemView()
        {
            // Creates the children declared in the XAML; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
