/*
 * Builds the claim form's incident date and time section in code: a framed container holding a
 * two-by-two grid that pairs translated labels with a date picker and a time picker. Both pickers
 * bind two-way to the inherited binding context, so the user's choices flow into its SelectedDate
 * and SelectedTime properties.
 */
using MiteDex.Models;
using MiteDex.ViewModels;
using System.Net.Http;
using MiteDex.ViewModels.TabClaims;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.Helper.Effects;
using MiteDex.Helper.MarkupExtensions;
using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MiteDex.Views.TabClaims
{
    public partial class NewClaimPage : ContentPage
    {
        /// <summary>
        /// Static, so it reads no page state; every call returns a new, independent view tree that
        /// the caller must place in the page.
        /// </summary>
        private static View CreateIncidentDateTimeView()
        {
            // Dynamic resources are looked up by key at runtime, so a changed "FramedContainer"
            // template or "Top_Thickness" margin updates this view without rebuilding it.
            var container = new ContentView();
            container.SetDynamicResource(TemplatedView.ControlTemplateProperty, "FramedContainer");
            container.SetDynamicResource(View.MarginProperty, "Top_Thickness");

            // Two star columns split the width equally; auto rows size to the pickers' height.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Background");
            grid.SetDynamicResource(Grid.RowSpacingProperty, "Spacing_Label");
            grid.SetDynamicResource(Grid.ColumnSpacingProperty, "Spacing_Label");

            var dateLabel = new Label();
            Grid.SetColumn(dateLabel, 0);
            Grid.SetRow(dateLabel, 0);
            dateLabel.SetBinding(Label.TextProperty, Translate("L_Incident_Date"));
            grid.Children.Add(dateLabel);

            var datePicker = new DatePicker();
            Grid.SetColumn(datePicker, 1);
            Grid.SetRow(datePicker, 0);
            datePicker.SetDynamicResource(DatePicker.FontSizeProperty, "Font_Small");
            datePicker.SetDynamicResource(DatePicker.TextColorProperty, "M_Label");
            // No BindingContext is set here, so this binding resolves against the context
            // inherited from the parent page.
            datePicker.SetBinding(DatePicker.DateProperty, new Binding("SelectedDate", BindingMode.TwoWay));
            // On iOS the bound date is only written when the user finishes picking, not on every
            // wheel movement.
            datePicker.SetValue(iOSSpecific.DatePicker.UpdateModeProperty, iOSSpecific.UpdateMode.WhenFinished);
            // Two-digit month, two-digit day, four-digit year.
            datePicker.Format = "MM/dd/yyyy";
            datePicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            datePicker.HorizontalOptions = LayoutOptions.EndAndExpand;
            datePicker.Effects.Add(new PickerDoneButton());
            grid.Children.Add(datePicker);

            var timeLabel = new Label();
            Grid.SetColumn(timeLabel, 0);
            Grid.SetRow(timeLabel, 1);
            timeLabel.SetBinding(Label.TextProperty, Translate("L_Incident_Time"));
            grid.Children.Add(timeLabel);

            var timePicker = new TimePicker();
            Grid.SetColumn(timePicker, 1);
            Grid.SetRow(timePicker, 1);
            timePicker.SetDynamicResource(TimePicker.FontSizeProperty, "Font_Small");
            timePicker.SetDynamicResource(TimePicker.TextColorProperty, "M_Label");
            // Two-way like the date, pushing the chosen time of day into SelectedTime.
            timePicker.SetBinding(TimePicker.TimeProperty, new Binding("SelectedTime", BindingMode.TwoWay));
            timePicker.SetValue(iOSSpecific.TimePicker.UpdateModeProperty, iOSSpecific.UpdateMode.WhenFinished);
            timePicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            timePicker.HorizontalOptions = LayoutOptions.EndAndExpand;
            timePicker.Effects.Add(new PickerDoneButton());
            grid.Children.Add(timePicker);

            container.Content = grid;
            return container;
        }

        /// <summary>
        /// Turns a translation key into a binding for label text; the extension is given no service
        /// provider.
        /// </summary>
        private static BindingBase Translate(string key)
        {
            return new TExtension { Text = key }.ProvideValue(null);
        }
    }
}
