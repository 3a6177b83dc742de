using MiteDex.Services;
using MiteDex.ViewModels.MenuPages.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;
using MiteDex.Models.GarmeVo;

namespace MiteDex.Views.MenuPages.Settings
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailNotificationsPage : ContentPage
    {
        /// <summary>
        /// Loads the compiled markup layout; nothing sets a binding context here, so bindings
        /// resolve only once a caller assigns one.
        /// </summary>
        public DetailNotificationsPage()
        {
            // Must run first so the named elements from the markup exist before any code touches
            // them.
            InitializeComponent();
        }
    }
}
