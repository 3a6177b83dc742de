using MiteDex.Services;
using MiteDex.ViewModels.Menu.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.MenuPages.Settings
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailNotificationsPage : ContentPage
    {
        public DetailNotificationsVM VM;

        /// <summary>
        /// Loads the compiled markup layout; the markup creates the DetailNotificationsVM binding
        /// context, which NotificationsVM fills through BuildView before each push.
        /// </summary>
        public DetailNotificationsPage()
        {
            // Must run first so the named elements from the markup exist before any code touches
            // them.
            InitializeComponent();
            VM = (DetailNotificationsVM)BindingContext;
        }
    }
}
