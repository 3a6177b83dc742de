using System;
using MiteDex.Helper;
using MiteDex.ViewModels.TabDetails;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.TabDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Vehicle_Driver_InfoPage : ContentPage
    {
        #region DATA_MEMBERS
        /// <summary>
        /// Set from the XAML BindingContext; PDetailsVM puts the tapped vehicle or driver into
        /// VM.ListItem before pushing this cached page as a modal.
        /// </summary>
        public VehicleDriverInfoVM VM;
        #endregion

        public Vehicle_Driver_InfoPage()
        {
            InitializeComponent();
            VM = (VehicleDriverInfoVM)BindingContext;
        }

        /// <summary>
        /// The page is shown as a modal without a navigation bar, so it closes itself.
        /// </summary>
        private void OnCloseClicked(object sender, EventArgs e) => Tools.TryPopPage(Navigation, isModalPage: true);
    }
}
