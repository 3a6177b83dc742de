/*
 * Code-behind for a list cell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ViewCells
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ListGroupHeaderCell : ViewCell
	{
		public ListGroupHeaderCell()
		{
			// Loads the XAML-declared layout into this cell.
			InitializeComponent();
		}
	}
}
