using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Button : Frame
    {
        /// <summary>
        /// Points at this instance so bindings can use it as their source.
        /// </summary>
        private Button button;
        private Label icon;
        private Label icon1;
        private Label icon2;

        public Button()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            button = this;
            icon = new Label();
            icon1 = new Label();
            icon2 = new Label();

            Padding = new Thickness(0);
            HasShadow = false;

            var rootGrid = new Grid { IsClippedToBounds = true };

            // Horizontal layout stretched across the width: text first, icon last
            var horizontalFillGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            horizontalFillGrid.SetBinding(Grid.ColumnSpacingProperty, new Binding("Text", converter: Converter("fontSizeConverter"), converterParameter: "Spacing", source: icon));
            horizontalFillGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Orientation", converter: Converter("visibilityConverter"), converterParameter: "HORIZONTAL_FILL", source: button));
            horizontalFillGrid.SetBinding(Layout.PaddingProperty, new Binding("ButtonPadding", source: button));

            var horizontalFillLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            Grid.SetColumn(horizontalFillLabel, 0);
            horizontalFillLabel.SetBinding(Label.TextProperty, new Binding("Label", source: button));
            horizontalFillLabel.SetBinding(Label.FontSizeProperty, new Binding("FontSize", source: button));
            horizontalFillLabel.SetBinding(Label.TextColorProperty, new Binding("LabelColor", source: button));
            horizontalFillLabel.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("IsVisible", converter: Converter("orientationConverter"), converterParameter: "TextAlignment", source: icon));
            horizontalFillGrid.Children.Add(horizontalFillLabel);

            Grid.SetColumn(icon, 1);
            icon.SetBinding(Label.TextProperty, new Binding("Icon", source: button));
            icon.Style = (Style)StaticResource("G_IconLabel");
            icon.HorizontalTextAlignment = TextAlignment.Center;
            icon.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: Converter("visibilityConverter"), converterParameter: "IsVisible", source: icon));
            icon.SetBinding(Label.FontSizeProperty, new Binding("IconSize", source: button));
            icon.SetBinding(Label.TextColorProperty, new Binding("IconColor", source: button));
            icon.VerticalTextAlignment = TextAlignment.Center;
            horizontalFillGrid.Children.Add(icon);

            rootGrid.Children.Add(horizontalFillGrid);

            // Horizontal layout centred: icon first, text last
            var horizontalGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                HorizontalOptions = LayoutOptions.Center
            };
            horizontalGrid.SetBinding(Grid.ColumnSpacingProperty, new Binding("Text", converter: Converter("fontSizeConverter"), converterParameter: "Spacing", source: icon1));
            horizontalGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Orientation", converter: Converter("visibilityConverter"), converterParameter: "HORIZONTAL", source: button));
            horizontalGrid.SetBinding(Layout.PaddingProperty, new Binding("ButtonPadding", source: button));

            Grid.SetColumn(icon1, 0);
            icon1.SetBinding(Label.TextProperty, new Binding("Icon", source: button));
            icon1.Style = (Style)StaticResource("G_IconLabel");
            icon1.HorizontalTextAlignment = TextAlignment.Center;
            icon1.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: Converter("visibilityConverter"), converterParameter: "IsVisible", source: icon1));
            icon1.SetBinding(Label.FontSizeProperty, new Binding("IconSize", source: button));
            icon1.SetBinding(Label.TextColorProperty, new Binding("IconColor", source: button));
            icon1.VerticalTextAlignment = TextAlignment.Center;
            horizontalGrid.Children.Add(icon1);

            var horizontalLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            Grid.SetColumn(horizontalLabel, 1);
            horizontalLabel.SetBinding(Label.TextProperty, new Binding("Label", source: button));
            horizontalLabel.SetBinding(Label.FontSizeProperty, new Binding("FontSize", source: button));
            horizontalLabel.SetBinding(Label.TextColorProperty, new Binding("LabelColor", source: button));
            horizontalLabel.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("IsVisible", converter: Converter("orientationConverter"), converterParameter: "TextAlignment", source: icon1));
            horizontalGrid.Children.Add(horizontalLabel);

            rootGrid.Children.Add(horizontalGrid);

            // Vertical layout: icon above text
            var verticalGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                VerticalOptions = LayoutOptions.Center
            };
            verticalGrid.SetBinding(Grid.RowSpacingProperty, new Binding("Text", converter: Converter("fontSizeConverter"), converterParameter: "Spacing", source: icon2));
            verticalGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Orientation", converter: Converter("visibilityConverter"), converterParameter: "VERTICAL", source: button));
            verticalGrid.SetBinding(Layout.PaddingProperty, new Binding("ButtonPadding", source: button));

            Grid.SetRow(icon2, 0);
            icon2.SetBinding(Label.TextProperty, new Binding("Icon", source: button));
            icon2.Style = (Style)StaticResource("G_IconLabel");
            icon2.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: Converter("visibilityConverter"), converterParameter: "IsVisible", source: icon2));
            icon2.SetBinding(Label.FontSizeProperty, new Binding("IconSize", source: button));
            icon2.SetBinding(Label.TextColorProperty, new Binding("IconColor", source: button));
            icon2.HorizontalTextAlignment = TextAlignment.Center;
            verticalGrid.Children.Add(icon2);

            var verticalLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            Grid.SetRow(verticalLabel, 1);
            verticalLabel.SetBinding(Label.TextProperty, new Binding("Label", source: button));
            verticalLabel.SetBinding(Label.FontSizeProperty, new Binding("FontSize", source: button));
            verticalLabel.SetBinding(Label.TextColorProperty, new Binding("LabelColor", source: button));
            verticalLabel.SetBinding(Label.VerticalTextAlignmentProperty, new Binding("IsVisible", converter: Converter("orientationConverter"), converterParameter: "TextAlignment", source: icon1));
            verticalGrid.Children.Add(verticalLabel);

            rootGrid.Children.Add(verticalGrid);

            // Tap area and disabled overlay
            var overlay = new BoxView();
            overlay.SetBinding(VisualElement.IsEnabledProperty, new Binding("Enabled", source: button));
            overlay.SetBinding(BoxView.CornerRadiusProperty, new Binding("CornerRadius", source: button));

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            var normalState = new VisualState { Name = "Normal" };
            normalState.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = Color.Transparent });
            commonStates.States.Add(normalState);
            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = new DynamicResource("G_Transparent_Gray1") });
            commonStates.States.Add(disabledState);
            VisualStateManager.GetVisualStateGroups(overlay).Add(commonStates);

            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ActionAsync"));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CommandParameter", converter: Converter("objectConverter"), converterParameter: button, source: button));
            overlay.GestureRecognizers.Add(tapGesture);

            rootGrid.Children.Add(overlay);

            Content = rootGrid;
        }

        /// <summary>
        /// Throws if the key is missing from the application resources.
        /// </summary>
        private static object StaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Throws if the resource is not an IValueConverter.
        /// </summary>
        private static IValueConverter Converter(string key)
        {
            return (IValueConverter)StaticResource(key);
        }
    }
}
