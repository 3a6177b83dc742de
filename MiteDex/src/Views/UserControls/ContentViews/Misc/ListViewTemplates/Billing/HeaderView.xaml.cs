/*
 * A StackLayout whose content comes from compiled XAML, loaded once when the constructor runs.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.Enums;
using Xamarin.Forms.PlatformConfiguration;
#nullable disable

namespace MiteDex.Views.UserControls.ContentViews.Misc.ListViewTemplates.Billing {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HeaderView : StackLayout {
		public HeaderView ()
		{
			// Loads the children declared in XAML; skipping this leaves the layout empty.
			InitializeComponent ();
		}
	}
}
