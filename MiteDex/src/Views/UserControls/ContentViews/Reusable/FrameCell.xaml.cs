/*
 * Defines a reusable content view whose six settable values are bindable properties, so a parent
 * page can set or bind them in XAML. The view's own markup is compiled at build time. Each public
 * property only forwards to GetValue or SetValue on its registered static field, so that field is
 * the single store of the value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrameCell : ContentView
    {
        /// <summary>
        /// CommandParameter is typed object but defaults to an empty string, so reading it before
        /// anything is set returns a string, not null.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(FrameCell), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// Every registration here uses OneWay as its default binding mode, so values flow from a
        /// binding source into this view and are not pushed back.
        /// </summary>
        public static readonly BindableProperty IsNavigationFrameProperty =
            BindableProperty.Create(nameof(IsNavigationFrame), typeof(bool), typeof(FrameCell), false, BindingMode.OneWay);

        public static readonly BindableProperty KeyLabelProperty =
            BindableProperty.Create(nameof(KeyLabel), typeof(string), typeof(FrameCell), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// Defaults to Horizontal when nothing has been set or bound.
        /// </summary>
        public static readonly BindableProperty KeyValueOrientationProperty =
            BindableProperty.Create(nameof(KeyValueOrientation), typeof(StackOrientation), typeof(FrameCell), StackOrientation.Horizontal, BindingMode.OneWay);

        public static readonly BindableProperty LabelIconProperty =
            BindableProperty.Create(nameof(LabelIcon), typeof(string), typeof(FrameCell), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty ValueLabelProperty =
            BindableProperty.Create(nameof(ValueLabel), typeof(string), typeof(FrameCell), string.Empty, BindingMode.OneWay);

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool IsNavigationFrame
        {
            // The unboxing cast relies on the registered default of false when no value has been
            // set.
            get => (bool)GetValue(IsNavigationFrameProperty);
            set => SetValue(IsNavigationFrameProperty, value);
        }

        public string KeyLabel
        {
            get => (string)GetValue(KeyLabelProperty);
            set => SetValue(KeyLabelProperty, value);
        }

        public StackOrientation KeyValueOrientation
        {
            get => (StackOrientation)GetValue(KeyValueOrientationProperty);
            set => SetValue(KeyValueOrientationProperty, value);
        }

        public string LabelIcon
        {
            get => (string)GetValue(LabelIconProperty);
            set => SetValue(LabelIconProperty, value);
        }

        public string ValueLabel
        {
            get => (string)GetValue(ValueLabelProperty);
            set => SetValue(ValueLabelProperty, value);
        }

        public FrameCell()
        {
            // Builds the child elements from the compiled XAML; without this call the view has no
            // content.
            InitializeComponent();
        }
    }
}
