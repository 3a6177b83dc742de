using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.MenuPages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        /// <summary>
        /// Layout comes from the compiled XAML; InitializeComponent must run before named elements
        /// exist.
        /// </summary>
        public NotificationsPage()
        {
            InitializeComponent();
        }
    }
}
