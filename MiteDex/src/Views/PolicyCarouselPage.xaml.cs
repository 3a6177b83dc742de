/*
 * Xamarin.Forms page that has the page factory drop a fixed set of navigation pages each time it
 * appears, and that blocks the back button while the shared activity indicator is active.
 */
using MiteDex.Helper;
using static MiteDex.Helper.Tools;
using Xamarin.Forms.Xaml;
using MiteDex.Enums;
using Newtonsoft.Json;
using MiteDex.ViewModels;
using Xamarin.Forms;

namespace MiteDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PolicyCarouselPage : ContentPage
    {
        public PolicyCarouselPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The removal runs before base.OnAppearing, so it happens every time the page is
            // shown.
            Tools.PageFactory.Remove(NavPages.PaymentPage,
                               NavPages.NewClaimPage,
                               NavPages.DetailPage,
                               NavPages.ListPage,
                               NavPages.OtherDetailPage,
                               NavPages.OtherListPage,
                               NavPages.CollectionPage);

            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // True marks the back press as handled and cancels navigation, while false lets the
            // default back behaviour run.
            return Helper.MarkupExtensions.ActivityIndicator.Instance.IsActive;
        }
    }
}
