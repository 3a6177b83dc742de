/*
 * Stack layout whose contents come from paired XAML, compiled at build time rather than parsed at
 * runtime.
 */
using global::Xamarin.Forms;
using global::Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Misc.ListViewTemplates.Details {
[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
public partial class ItemView : global::Xamarin.Forms.StackLayout {
public ItemView() {
// Builds the child views declared in the XAML; without this call the layout stays empty.
InitializeComponent ();
}
}
}
