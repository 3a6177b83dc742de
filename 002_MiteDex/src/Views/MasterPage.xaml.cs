using MiteDex.Helper.Tools;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.ViewModels;
using MiteDex.Enums;

namespace MiteDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : ContentPage
    {
        public bool refresh = false;
        public MasterVM VM;
        public MasterPage()
        {
            InitializeComponent();
            // The cast only works if the XAML assigns a MasterVM as BindingContext, so
            // InitializeComponent must run first; otherwise VM is null and the next line throws.
            VM = (MasterVM)BindingContext;
            VM.CurrentContentPageNavigation = Navigation;
        }
        protected override void OnAppearing()
        {
            // Runs on every appearance, so stacked detail, list and collection pages are cleared
            // whenever this page shows again.
            VelsaLix.Remove(NavPages.DetailPage, NavPages.ListPage, NavPages.OtherDetailPage, NavPages.OtherListPage, NavPages.CollectionPage);

            base.OnAppearing();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the hardware back button does nothing
            // here.
            return true; //disable back button
        }
    }
}
