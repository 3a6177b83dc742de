/*
 * Builds the app's control templates in code instead of XAML. CreateFramedContentTemplate wraps
 * content in a themed Frame, and FramedContainerTemplateLoader reuses it.
 * ActivityIndicatorTemplateLoader layers a spinner overlay over the page content. The overlay's
 * visibility and the content's enabled state both bind to ActivityIndicator.IsActive through
 * ActIndExtension. Styling comes from dynamic resource keys, and the activity loader reads its
 * converter through the root App's converters dictionary.
 */
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Models;
using MiteDex.Services;


namespace MiteDex
{
    /// <summary>
    /// Application
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:MiteDex.App"/> class.
        /// </summary>
        public App()
        {
            InitializeComponent();
            _appHelper = new AppHelper();
        }

        private readonly AppHelper _appHelper;
        private ResourceDictionary rootResources, colors, converters, measurements, styles, theme;

        /// <summary>
        /// Template that shows its content inside a frame styled from the theme resources.
        /// </summary>
        internal static ControlTemplate CreateFramedContentTemplate()
        {
            // The factory lambda runs on every CreateContent call, so each templated control gets
            // its own Frame and ContentPresenter instead of sharing one element.
            return new ControlTemplate(() =>
            {
                var frame = new Frame();
                // A dynamic resource, unlike a fixed value, lets a later change to the "G_Frame"
                // entry restyle frames that already exist.
                frame.SetDynamicResource(VisualElement.StyleProperty, "G_Frame");

                var presenter = new ContentPresenter();
                presenter.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Background");
                presenter.SetDynamicResource(Layout.PaddingProperty, "Thickness");

                frame.Content = presenter;
                return frame;
            });
        }
    
        /// <summary>
        /// Loading overlay: the content stays disabled and a framed spinner with the message
        /// covers it while the shared ActivityIndicator is active.
        /// </summary>
        private sealed class ActivityIndicatorTemplateLoader
        {
            internal object[] parentValues;
            internal App root;

            internal object LoadDataTemplate()
            {
                var presenter = new ContentPresenter();
                // The "INVERT" parameter is handed to the "visibilityConverter" resource, and
                // root.converters must already hold that key as an IValueConverter, or the lookup
                // or cast throws while the template loads.
                presenter.SetBinding(VisualElement.IsEnabledProperty, new ActIndExtension
                {
                    Text = nameof(Helper.MarkupExtensions.ActivityIndicator.IsActive),
                    Converter = (IValueConverter)root.converters["visibilityConverter"],
                    ConverterParameter = "INVERT"
                }.ProvideValue(null));

                // IsAnimationPlaying is set here so the gif animates as soon as the overlay
                // appears.
                var image = new Image { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center, Source = "shield4.gif", IsAnimationPlaying = true };
                image.SetDynamicResource(VisualElement.WidthRequestProperty, "Image_Size");
                image.SetDynamicResource(VisualElement.HeightRequestProperty, "Image_Size");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, new ActIndExtension { Text = nameof(Helper.MarkupExtensions.ActivityIndicator.Message) }.ProvideValue(null));
                // The text is black under the light app theme and light gray under the dark one.
                label.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.LightGray);
                // The text is bold only under the light theme.
                label.SetOnAppTheme(Label.FontAttributesProperty, FontAttributes.Bold, FontAttributes.None);
                label.SetDynamicResource(Label.PaddingProperty, "Bottom_Thickness_VerySmall");

                var stack = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand, Children = { image, label } };
                stack.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Label");
                stack.SetDynamicResource(Layout.PaddingProperty, "Thickness");

                // Padding 0 leaves the stack's "Thickness" padding as the only inset between the
                // rounded edge and the spinner.
                var frame = new Frame { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Padding = 0, Content = stack };
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_MenuGray");
                frame.SetDynamicResource(Frame.CornerRadiusProperty, "CornerRadius");

                var overlay = new Grid { Children = { frame } };
                overlay.SetDynamicResource(VisualElement.BackgroundColorProperty, "G_Transparent_Gray");
                overlay.SetBinding(VisualElement.IsVisibleProperty, new ActIndExtension { Text = nameof(Helper.MarkupExtensions.ActivityIndicator.IsActive) }.ProvideValue(null));

                // Both children share the single grid cell, and later children draw on top, so the
                // overlay must follow the presenter to cover it.
                return new Grid { Children = { presenter, overlay } };
            }
        }

        /// <summary>
        /// FramedContainer: the content inside a frame styled from the theme resources.
        /// </summary>
        private sealed class FramedContainerTemplateLoader
        {
            internal object[] parentValues;
            internal App root;

            /// <summary>
            /// Building through CreateFramedContentTemplate gives this loader the same frame layout
            /// as the static template, with a new element tree on every call.
            /// </summary>
            internal object LoadDataTemplate() => CreateFramedContentTemplate().CreateContent();
        }
    }
}
