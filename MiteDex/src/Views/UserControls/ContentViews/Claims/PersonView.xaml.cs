/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PersonView : ContentView
	{
		public PersonView ()
		{
			// Builds the elements declared in the paired XAML file.
			InitializeComponent();
		}
	}
}
