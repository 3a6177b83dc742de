using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Misc.ListViewTemplates.Details
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderView : StackLayout
    {
        /// <summary>
        /// Header of the details list: policy declarations and ID cards. Its binding context
        /// is the tab's PDetailsVM.
        /// </summary>
        public HeaderView()
        {
            InitializeComponent();
        }
    }
}
