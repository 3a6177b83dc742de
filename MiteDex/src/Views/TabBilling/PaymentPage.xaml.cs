/*
 * Builds a payment page whose radio buttons use a control template made in code. The template is a
 * grid with an empty circle icon and a checked icon stacked in the first column, and the button's
 * own content in the second column. Visual states named Checked and Unchecked set the checked
 * icon's opacity and scale, so it shows only while the button is checked.
 */
using MiteDex.Enums;
using MiteDex.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.TabBilling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : ContentPage
    {
        public PaymentPage()
        {
            // The radio buttons in the XAML take this template; the PaymentVM binding context is
            // set by the XAML.
            Resources = new ResourceDictionary { { "radioButtonTemplate", new ControlTemplate(CreateRadioButtonTemplateContent) } };
            // This runs after Resources is set, so template lookups made while the XAML loads find
            // radioButtonTemplate.
            InitializeComponent();
        }

        /// <summary>
        /// The ControlTemplate calls this factory each time the template is applied, so every radio
        /// button gets its own grid and labels.
        /// </summary>
        private static object CreateRadioButtonTemplateContent()
        {
            var circle = new Label
            {
                Text = Icomoon.RadioButton,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(circle, 0);
            Grid.SetColumn(circle, 0);
            circle.SetDynamicResource(VisualElement.StyleProperty, "G_IconLabel");

            // This label shares cell (0,0) with the circle and draws over it; its visibility comes
            // only from the visual-state setters.
            var check = new Label
            {
                Text = Icomoon.RadioButton_Checked,
                VerticalTextAlignment = TextAlignment.Center,
                StyleId = "Check"
            };
            Grid.SetRow(check, 0);
            Grid.SetColumn(check, 0);
            check.SetDynamicResource(VisualElement.StyleProperty, "G_IconLabel");

            var presenter = new ContentPresenter();
            Grid.SetRow(presenter, 0);
            Grid.SetColumn(presenter, 1);

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // Dynamic resources let spacing and padding follow later changes to those resource
            // keys.
            grid.SetDynamicResource(Grid.RowSpacingProperty, "Spacing_Label");
            grid.SetDynamicResource(Grid.ColumnSpacingProperty, "Spacing_Label");
            grid.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Vertical_Thickness_Cell");

            // Setters with TargetName look up "Check" in the template root's name scope; if
            // "Check" is not registered there, the setters have no target.
            var nameScope = new NameScope();
            NameScope.SetNameScope(grid, nameScope);
            ((INameScope)nameScope).RegisterName("Check", check);

            var checkedState = new VisualState { Name = "Checked" };
            checkedState.Setters.Add(new Setter { TargetName = "Check", Property = VisualElement.OpacityProperty, Value = 1d });
            // When checked, the icon is scaled to 1.1 so it slightly overlaps the circle beneath
            // it.
            checkedState.Setters.Add(new Setter { TargetName = "Check", Property = VisualElement.ScaleProperty, Value = 1.1 });

            var uncheckedState = new VisualState { Name = "Unchecked" };
            uncheckedState.Setters.Add(new Setter { TargetName = "Check", Property = VisualElement.OpacityProperty, Value = 0d });
            uncheckedState.Setters.Add(new Setter { TargetName = "Check", Property = VisualElement.ScaleProperty, Value = 1d });

            var checkedStates = new VisualStateGroup { Name = "CheckedStates" };
            checkedStates.States.Add(checkedState);
            checkedStates.States.Add(uncheckedState);

            var groups = new VisualStateGroupList();
            groups.Add(checkedStates);
            VisualStateManager.SetVisualStateGroups(grid, groups);

            grid.Children.Add(circle);
            grid.Children.Add(check);
            grid.Children.Add(presenter);

            return grid;
        }
    }
}
