/*
 * Sets up the new-claim page, giving four expanders content templates built in code and blocking
 * back navigation while the shared activity indicator runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;

namespace MiteDex.Views.TabClaims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewClaimPage : ContentPage
    {
        public NewClaimPage()
        {
            // Must run first, since it creates the named expander fields assigned below.
            InitializeComponent();

            // The four expanders' contents are built in code.
            dateTimeExpander.ContentTemplate = new DataTemplate(CreateIncidentDateTimeView);
            locationExpander.ContentTemplate = new DataTemplate(new AddressTemplate().LoadDataTemplate);
            vehicleDriverExpander.ContentTemplate = new DataTemplate(CreateClaimDetailsView);
            policeReportExpander.ContentTemplate = new DataTemplate(LoadPoliceReportTemplate);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true cancels the back press, so back navigation is blocked only while the
            // indicator is active.
            return MiteDex.Helper.MarkupExtensions.ActivityIndicator.Instance.IsActive;
        }
    }
}
