using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.InitialPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPage : ContentPage
    {
        /// <summary>
        /// Binding context (ResetPasswordVM) is created in XAML.
        /// </summary>
        public ResetPasswordPage()
        {
            InitializeComponent();
        }
    }
}
