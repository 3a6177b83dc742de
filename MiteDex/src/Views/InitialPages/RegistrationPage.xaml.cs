using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.InitialPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ContentPage
    {
        /// <summary>
        /// Binding context (RegistrationVM) is created in XAML.
        /// </summary>
        public RegistrationPage()
        {
            InitializeComponent();
        }
    }
}
