using MiteDex.ViewModels.Menu.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.MenuPages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsPage()
        {
            InitializeComponent();
            BindingContext = new NotificationsViewModel();
        }

        /// <summary>
        /// Each row is a vertical stack of the cell grid and a divider, with zero spacing so the
        /// divider sits directly under the cell.
        /// </summary>
        private DataTemplate CreateNotificationTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Spacing = 0 };

                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // Dynamic resources let spacing, padding, font size and divider style follow theme
                // changes at run time.
                grid.SetDynamicResource(Grid.ColumnSpacingProperty, "Spacing_Layout");
                // Rows whose item reports IsEmpty are hidden; the "INVERT" parameter makes the
                // converter map true to hidden, so the divider below still shows.
                grid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmpty",
                    converter: FindResource("visibilityConverter") as IValueConverter,
                    converterParameter: "INVERT"));
                grid.SetDynamicResource(Layout.PaddingProperty, "Thickness_Cell");

                var nameLabel = new Label();
                Grid.SetColumn(nameLabel, 0);
                Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "DisplayName");
                nameLabel.SetBinding(Element.AutomationIdProperty, "AutomationId");
                nameLabel.SetDynamicResource(Label.FontSizeProperty, "Font_Medium");
                grid.Children.Add(nameLabel);

                var statusLabel = new Label();
                Grid.SetColumn(statusLabel, 1);
                Grid.SetRow(statusLabel, 0);
                // The status text comes from OptIn through the shared text converter, keyed by
                // "Active_Inactive".
                statusLabel.SetBinding(Label.TextProperty, new Binding("OptIn",
                    converter: FindResource("textConverter") as IValueConverter,
                    converterParameter: "Active_Inactive"));
                grid.Children.Add(statusLabel);

                layout.Children.Add(grid);

                var separator = new BoxView();
                separator.SetDynamicResource(VisualElement.StyleProperty, "G_Box");
                layout.Children.Add(separator);

                return layout;
            });
        }

        /// <summary>
        /// Looks up the page's own resources first, then the application's; returns null when
        /// neither has the key, leaving the binding without a converter.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
