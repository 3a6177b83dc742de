using MiteDex.ViewModels.MenuPages.Settings;
using Xamarin.Forms;

namespace MiteDex.Views.MenuPages.Settings
{
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsPage()
        {
            // Must run first: it builds the XAML tree and assigns the named notificationsPage
            // field used below.
            InitializeComponent();


            // The layout supplies the view model; the "as" cast yields null if it is another type.
            var viewModel = notificationsPage.BindingContext as NotificationsViewModel;

            viewModel.Init();
        }
    }
}
