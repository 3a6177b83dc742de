/*
 * Grid-based list item template whose child layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Misc.ListViewTemplates.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemView : Grid
    {
		public ItemView ()
		{
			// Builds the XAML-declared children; named elements stay null until this runs.
			InitializeComponent ();
		}
    }
}
