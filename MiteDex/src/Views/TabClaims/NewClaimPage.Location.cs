/*
 * Builds in code the view tree for one address entry: a framed container wrapping a grid of label
 * and input rows for street, city and state. Labels get their text from bindings made by the
 * Translate helper, while the inputs bind by path to Street, City and State on the inherited
 * binding context. The state row nests a Picker inside a Combobox, and both bind to State.
 */
using MiteDex.Helper.Effects;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.TabClaims
{
    public partial class NewClaimPage : ContentPage
    {
        private sealed partial class AddressTemplate
        {
            /// <summary>
            /// Each call builds a new tree, so no two items share controls. The bindings set here
            /// name no source, so they resolve against whatever binding context the container
            /// receives.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var container = new ContentView();
                // A dynamic resource stays linked to its key, so a later change to the resource
                // dictionary restyles the control without rebuilding the tree.
                container.SetDynamicResource(TemplatedView.ControlTemplateProperty, "FramedContainer");
                container.SetDynamicResource(View.MarginProperty, "Top_Thickness");

                // Column 0 sizes to the widest label and column 1 takes the remaining width, so
                // the inputs line up. Each of the three rows sizes to its content.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Background");
                grid.SetDynamicResource(Grid.RowSpacingProperty, "Spacing_Label");

                var streetLabel = new Label();
                Grid.SetRow(streetLabel, 0);
                Grid.SetColumn(streetLabel, 0);
                streetLabel.SetBinding(Label.TextProperty, Translate("L_Street"));
                grid.Children.Add(streetLabel);

                var streetEntry = new Entry();
                Grid.SetRow(streetEntry, 0);
                Grid.SetColumn(streetEntry, 1);
                // Entry.Text binds two-way by default, so typed text is written back to Street on
                // the binding context.
                streetEntry.SetBinding(Entry.TextProperty, new Binding("Street"));
                streetEntry.SetDynamicResource(Entry.FontSizeProperty, "Font_Small");
                grid.Children.Add(streetEntry);

                var cityLabel = new Label();
                Grid.SetRow(cityLabel, 1);
                Grid.SetColumn(cityLabel, 0);
                cityLabel.SetBinding(Label.TextProperty, Translate("L_City"));
                grid.Children.Add(cityLabel);

                var cityEntry = new Entry();
                Grid.SetRow(cityEntry, 1);
                Grid.SetColumn(cityEntry, 1);
                cityEntry.SetBinding(Entry.TextProperty, new Binding("City"));
                cityEntry.SetDynamicResource(Entry.FontSizeProperty, "Font_Small");
                grid.Children.Add(cityEntry);

                var stateLabel = new Label();
                Grid.SetRow(stateLabel, 2);
                Grid.SetColumn(stateLabel, 0);
                stateLabel.SetBinding(Label.TextProperty, Translate("L_State"));
                grid.Children.Add(stateLabel);

                var stateCombobox = new Combobox();
                Grid.SetRow(stateCombobox, 2);
                Grid.SetColumn(stateCombobox, 1);
                stateCombobox.SetBinding(Combobox.PlaceHolderProperty, Translate("L_Select"));
                // The Combobox and its inner Picker bind to the same State path. A choice written
                // through the Picker's two-way SelectedItem therefore also reaches the Combobox's
                // Value through the shared source.
                stateCombobox.SetBinding(Combobox.ValueProperty, new Binding("State"));

                var statePicker = new Picker();
                statePicker.SetBinding(Picker.TitleProperty, Translate("L_State"));
                // The markup extension is run with a null service provider, so it must not need any
                // service to build its binding.
                statePicker.SetBinding(Picker.ItemsSourceProperty,
                    new PDExtension { Text = "States" }.ProvideValue(null));
                statePicker.SetBinding(Picker.SelectedItemProperty, new Binding("State"));
                statePicker.SetDynamicResource(Picker.FontSizeProperty, "Font_Small");
                statePicker.Effects.Add(new PickerDoneButton());

                // The Picker is nested in the Combobox's children, not placed directly in the
                // grid, so only the Combobox takes a grid cell.
                stateCombobox.Children.Add(statePicker);
                grid.Children.Add(stateCombobox);

                container.Content = grid;
                return container;
            }

            /// <summary>
            /// Runs the markup extension with a null service provider, like the State picker's item
            /// source, and returns its result for use as a binding.
            /// </summary>
            private static BindingBase Translate(string key)
            {
                return new TExtension { Text = key }.ProvideValue(null);
            }
        }
    }
}
