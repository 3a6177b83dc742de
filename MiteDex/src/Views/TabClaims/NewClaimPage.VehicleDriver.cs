/*
 * Builds, in code, the framed claim-details card: two instruction labels above three tappable
 * navigation cells for the vehicle, the driver and the passengers. CreateClaimDetailsView
 * assembles the layout and calls the two helper factories. The labels take their text from the
 * binding that Translate returns. Each cell binds to the insured vehicle object.
 */
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.ViewModels.TabClaims;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.TabClaims
{
    public partial class NewClaimPage : ContentPage
    {
        private static View CreateClaimDetailsView()
        {
            var container = new ContentView();
            // Styling uses dynamic resource keys throughout, so values follow resource dictionary
            // changes at runtime and keep their defaults when a key is absent.
            container.SetDynamicResource(TemplatedView.ControlTemplateProperty, "FramedContainer");
            container.SetDynamicResource(View.MarginProperty, "Top_Thickness");

            var content = new StackLayout();
            content.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Background");
            content.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Layout_Small");
            content.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness");

            var instructions = new StackLayout();
            instructions.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Label");
            instructions.Children.Add(CreateMicroLabel("L_Enter_details"));
            instructions.Children.Add(CreateMicroLabel("L_Vehicle_info_mandatory"));
            content.Children.Add(instructions);

            var cells = new StackLayout();
            cells.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Label");
            // Sets the cells' context to the InsuredVehicle property of the inherited context, so
            // every value and parameter path below resolves against that object rather than the
            // page.
            cells.SetBinding(BindableObject.BindingContextProperty, "InsuredVehicle");
            cells.Children.Add(CreateNavigationCell(Icomoon.Car, "L_Vehicle", "VehicleInfo.DisplayName", "VehicleInfo"));
            cells.Children.Add(CreateNavigationCell(Icomoon.User, "L_Driver", "DriverInfo.DisplayName", "DriverInfo"));
            // This cell shows the passenger count, such as 2, rather than a display name.
            cells.Children.Add(CreateNavigationCell(Icomoon.Users1, "L_Passengers", "Passengers.Count", "Passengers"));
            content.Children.Add(cells);

            container.Content = content;
            return container;
        }

        private static Label CreateMicroLabel(string textKey)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, Translate(textKey));
            label.SetDynamicResource(Label.FontSizeProperty, "Font_Micro");
            return label;
        }

        private static FrameCell CreateNavigationCell(string icon, string keyLabel, string valuePath, string parameterPath)
        {
            var cell = new FrameCell();
            cell.SetValue(FrameCell.IsNavigationFrameProperty, true);
            cell.SetValue(FrameCell.LabelIconProperty, icon);
            cell.SetBinding(FrameCell.KeyLabelProperty, Translate(keyLabel));
            cell.SetBinding(FrameCell.ValueLabelProperty, valuePath);
            // The parameter is the bound sub-object itself, so tapping the Vehicle cell hands the
            // VehicleInfo object to the cell's command.
            cell.SetBinding(FrameCell.CommandParameterProperty, parameterPath);
            return cell;
        }
    }
}
