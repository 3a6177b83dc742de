using MiteDex.Infrastructure;
using MiteDex.ViewModels;
using MiteDex.Views.Popups;

using Plugin.Media;
using Plugin.Media.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverView
    {
        /// <summary>
        /// Layout and bindings live in DriverView.xaml; the XAML binds against CurrentObject of the
        /// inherited binding context.
        /// </summary>
        public DriverView()
        {
            // Must run first, since it builds the XAML tree before any named element is used.
            InitializeComponent();
        }
    }
}
