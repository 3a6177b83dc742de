/*
 * Draws a tappable button with a text label and an optional icon glyph, building its whole visual
 * tree in code from its bindable properties. Three grids share one clipped root grid, one per
 * layout. Each grid takes its visibility from Orientation through visibilityConverter, with its
 * own parameter: HORIZONTAL_FILL, HORIZONTAL or VERTICAL. Each grid's labels bind back to this
 * control for text, sizes, colours and padding. A BoxView laid over all three takes the tap and
 * sends CommandParameter to the ActionAsync command of the inherited binding context. When Enabled
 * is false, the BoxView switches to its Disabled visual state and is filled with
 * G_Transparent_Gray1.
 */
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

        /// <summary>
        /// The inner bindings refer to these properties by their string names, such as "Label",
        /// "IconSize" and "Orientation". Renaming a property therefore also needs the matching
        /// binding path changed, or that binding stops following it.
        /// </summary>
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
        /// <summary>
        /// The three icon labels are fields because sibling bindings use them as sources. Each
        /// grid's spacing follows its icon's Text through fontSizeConverter, and the text labels'
        /// alignment follows an icon's IsVisible.
        /// </summary>
        private Label horizontalFillIcon;
        private Label horizontalIcon;
        private Label verticalIcon;

        public Button()
        {
            // Runs the private InitializeComponent below, which creates every child in code.
            InitializeComponent();
        }

        /// <summary>
        /// The button field must be set before any binding names it as source, because a Binding
        /// with a null source falls back to the binding context. The overlay is added to the root
        /// grid last, so it lies above the three layouts and receives the taps. The tap command
        /// binding has no source, so ActionAsync is resolved against whatever binding context the
        /// button inherits.
        /// </summary>
        private void InitializeComponent()
        {
            button = this;
            horizontalFillIcon = new Label();
            horizontalIcon = new Label();
            verticalIcon = new Label();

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
            horizontalFillGrid.SetBinding(Grid.ColumnSpacingProperty, new Binding("Text", converter: Converter("fontSizeConverter"), converterParameter: "Spacing", source: horizontalFillIcon));
            horizontalFillGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Orientation", converter: Converter("visibilityConverter"), converterParameter: "HORIZONTAL_FILL", source: button));
            horizontalFillGrid.SetBinding(Xamarin.Forms.Layout.PaddingProperty, new Binding("ButtonPadding", source: button));

            var horizontalFillLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            Grid.SetColumn(horizontalFillLabel, 0);
            horizontalFillLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Label", source: button));
            horizontalFillLabel.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("FontSize", source: button));
            horizontalFillLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("LabelColor", source: button));
            horizontalFillLabel.SetBinding(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new Binding("IsVisible", converter: Converter("orientationConverter"), converterParameter: "TextAlignment", source: horizontalFillIcon));
            horizontalFillGrid.Children.Add(horizontalFillLabel);

            Grid.SetColumn(horizontalFillIcon, 1);
            horizontalFillIcon.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Icon", source: button));
            horizontalFillIcon.Style = (Style)StaticResource("G_IconLabel");
            horizontalFillIcon.HorizontalTextAlignment = TextAlignment.Center;
            horizontalFillIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: Converter("visibilityConverter"), converterParameter: "IsVisible", source: horizontalFillIcon));
            horizontalFillIcon.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("IconSize", source: button));
            horizontalFillIcon.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("IconColor", source: button));
            horizontalFillIcon.VerticalTextAlignment = TextAlignment.Center;
            horizontalFillGrid.Children.Add(horizontalFillIcon);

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
            horizontalGrid.SetBinding(Grid.ColumnSpacingProperty, new Binding("Text", converter: Converter("fontSizeConverter"), converterParameter: "Spacing", source: horizontalIcon));
            horizontalGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Orientation", converter: Converter("visibilityConverter"), converterParameter: "HORIZONTAL", source: button));
            horizontalGrid.SetBinding(Xamarin.Forms.Layout.PaddingProperty, new Binding("ButtonPadding", source: button));

            Grid.SetColumn(horizontalIcon, 0);
            horizontalIcon.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Icon", source: button));
            horizontalIcon.Style = (Style)StaticResource("G_IconLabel");
            horizontalIcon.HorizontalTextAlignment = TextAlignment.Center;
            horizontalIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: Converter("visibilityConverter"), converterParameter: "IsVisible", source: horizontalIcon));
            horizontalIcon.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("IconSize", source: button));
            horizontalIcon.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("IconColor", source: button));
            horizontalIcon.VerticalTextAlignment = TextAlignment.Center;
            horizontalGrid.Children.Add(horizontalIcon);

            var horizontalLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            Grid.SetColumn(horizontalLabel, 1);
            horizontalLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Label", source: button));
            horizontalLabel.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("FontSize", source: button));
            horizontalLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("LabelColor", source: button));
            horizontalLabel.SetBinding(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new Binding("IsVisible", converter: Converter("orientationConverter"), converterParameter: "TextAlignment", source: horizontalIcon));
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
            verticalGrid.SetBinding(Grid.RowSpacingProperty, new Binding("Text", converter: Converter("fontSizeConverter"), converterParameter: "Spacing", source: verticalIcon));
            verticalGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Orientation", converter: Converter("visibilityConverter"), converterParameter: "VERTICAL", source: button));
            verticalGrid.SetBinding(Xamarin.Forms.Layout.PaddingProperty, new Binding("ButtonPadding", source: button));

            Grid.SetRow(verticalIcon, 0);
            verticalIcon.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Icon", source: button));
            verticalIcon.Style = (Style)StaticResource("G_IconLabel");
            verticalIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: Converter("visibilityConverter"), converterParameter: "IsVisible", source: verticalIcon));
            verticalIcon.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("IconSize", source: button));
            verticalIcon.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("IconColor", source: button));
            verticalIcon.HorizontalTextAlignment = TextAlignment.Center;
            verticalGrid.Children.Add(verticalIcon);

            var verticalLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            Grid.SetRow(verticalLabel, 1);
            verticalLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Label", source: button));
            verticalLabel.SetBinding(Xamarin.Forms.Label.FontSizeProperty, new Binding("FontSize", source: button));
            verticalLabel.SetBinding(Xamarin.Forms.Label.TextColorProperty, new Binding("LabelColor", source: button));
            verticalLabel.SetBinding(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new Binding("IsVisible", converter: Converter("orientationConverter"), converterParameter: "TextAlignment", source: horizontalIcon));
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
            // Application.Current must already exist with its resources loaded before the first
            // button is built.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Throws if the resource is not an IValueConverter.
        /// </summary>
        private static IValueConverter Converter(string key)
        {
            // Each call looks the converter up again, so visibilityConverter, fontSizeConverter,
            // orientationConverter and objectConverter must all be registered in the application
            // resources.
            return (IValueConverter)StaticResource(key);
        }
    }
}
