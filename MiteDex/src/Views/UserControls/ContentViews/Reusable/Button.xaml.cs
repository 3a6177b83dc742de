using System;
using MiteDex.Enums;
using MiteDex.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Button : Frame
    {
        /// <summary>
        /// Defaults to false, so the button runs in its non-async mode unless a screen opts in.
        /// Like the other properties here it binds one way, so the control never writes values back
        /// to the source.
        /// </summary>
        public static readonly BindableProperty IsAsyncProperty = BindableProperty.Create(nameof(IsAsync), typeof(bool), typeof(Button), false, BindingMode.OneWay);

        /// <summary>
        /// The default padding is read from Tools.AppThickness once, when the type is first used.
        /// Later changes to that entry do not alter the default for buttons created afterwards.
        /// </summary>
        public static readonly BindableProperty ButtonPaddingProperty = BindableProperty.Create(nameof(ButtonPadding), typeof(Thickness), typeof(Button), Tools.AppThickness["Thickness_Small"], BindingMode.OneWay);

        /// <summary>
        /// Defaults to an empty string rather than null, so a button without a bound parameter
        /// passes "" wherever CommandParameter is read.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// This is its own property, separate from the IsEnabled it inherits from Frame, and it
        /// defaults to true.
        /// </summary>
        public static readonly BindableProperty EnabledProperty = BindableProperty.Create(nameof(Enabled), typeof(bool), typeof(Button), true, BindingMode.OneWay);

        /// <summary>
        /// Bindable property for font size.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Button), Tools.Appdouble["Font_Medium"], BindingMode.OneWay);

        /// <summary>
        /// Bindable property for icon.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(Button), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// Bindable property for icon Color.
        /// </summary>
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(Button), Tools.AppColor["G_Theme_Color"], BindingMode.OneWay);

        /// <summary>
        /// Bindable property for icon size.
        /// </summary>
        public static readonly BindableProperty IconSizeProperty = BindableProperty.Create(nameof(IconSize), typeof(double), typeof(Button), Tools.Appdouble["Font_Medium"], BindingMode.OneWay);

        /// <summary>
        /// Bindable property for label.
        /// </summary>
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(Button), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// Bindable property for label Color.
        /// </summary>
        public static readonly BindableProperty LabelColorProperty = BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(Button), Tools.AppColor["M_Label"], BindingMode.OneWay);

        /// <summary>
        /// Bindable property for orientation.
        /// </summary>
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(LayoutType), typeof(Button), LayoutType.Horizontal, BindingMode.OneWay);

        public bool IsAsync { get => (bool)GetValue(IsAsyncProperty); set => SetValue(IsAsyncProperty, value); }
        public Thickness ButtonPadding { get => (Thickness)GetValue(ButtonPaddingProperty); set => SetValue(ButtonPaddingProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public bool Enabled { get => (bool)GetValue(EnabledProperty); set => SetValue(EnabledProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty, value); }
        public double IconSize { get => (double)GetValue(IconSizeProperty); set => SetValue(IconSizeProperty, value); }
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public Color LabelColor { get => (Color)GetValue(LabelColorProperty); set => SetValue(LabelColorProperty, value); }
        public LayoutType Orientation { get => (LayoutType)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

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
            horizontalFillGrid.SetBinding(Xamarin.Forms.Layout.PaddingProperty, new Binding("ButtonPadding", source: button));

            var horizontalFillLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            Grid.SetColumn(horizontalFillLabel, 0);
            horizontalFillLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Label", source: button));
            horizontalFillLabel.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("FontSize", source: button));
            horizontalFillLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("LabelColor", source: button));
            horizontalFillLabel.SetBinding(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new Binding("IsVisible", converter: Converter("orientationConverter"), converterParameter: "TextAlignment", source: icon));
            horizontalFillGrid.Children.Add(horizontalFillLabel);

            Grid.SetColumn(icon, 1);
            icon.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Icon", source: button));
            icon.Style = (Style)StaticResource("G_IconLabel");
            icon.HorizontalTextAlignment = TextAlignment.Center;
            icon.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: Converter("visibilityConverter"), converterParameter: "IsVisible", source: icon));
            icon.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("IconSize", source: button));
            icon.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("IconColor", source: button));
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
            horizontalGrid.SetBinding(Xamarin.Forms.Layout.PaddingProperty, new Binding("ButtonPadding", source: button));

            Grid.SetColumn(icon1, 0);
            icon1.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Icon", source: button));
            icon1.Style = (Style)StaticResource("G_IconLabel");
            icon1.HorizontalTextAlignment = TextAlignment.Center;
            icon1.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: Converter("visibilityConverter"), converterParameter: "IsVisible", source: icon1));
            icon1.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("IconSize", source: button));
            icon1.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("IconColor", source: button));
            icon1.VerticalTextAlignment = TextAlignment.Center;
            horizontalGrid.Children.Add(icon1);

            var horizontalLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            Grid.SetColumn(horizontalLabel, 1);
            horizontalLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Label", source: button));
            horizontalLabel.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("FontSize", source: button));
            horizontalLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("LabelColor", source: button));
            horizontalLabel.SetBinding(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new Binding("IsVisible", converter: Converter("orientationConverter"), converterParameter: "TextAlignment", source: icon1));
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
            verticalGrid.SetBinding(Xamarin.Forms.Layout.PaddingProperty, new Binding("ButtonPadding", source: button));

            Grid.SetRow(icon2, 0);
            icon2.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Icon", source: button));
            icon2.Style = (Style)StaticResource("G_IconLabel");
            icon2.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: Converter("visibilityConverter"), converterParameter: "IsVisible", source: icon2));
            icon2.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("IconSize", source: button));
            icon2.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("IconColor", source: button));
            icon2.HorizontalTextAlignment = TextAlignment.Center;
            verticalGrid.Children.Add(icon2);

            var verticalLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            Grid.SetRow(verticalLabel, 1);
            verticalLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Label", source: button));
            verticalLabel.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("FontSize", source: button));
            verticalLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("LabelColor", source: button));
            verticalLabel.SetBinding(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new Binding("IsVisible", converter: Converter("orientationConverter"), converterParameter: "TextAlignment", source: icon1));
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
