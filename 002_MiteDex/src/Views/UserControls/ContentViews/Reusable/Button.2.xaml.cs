using MiteDex.Enums;
using MiteDex.Helper;
using Xamarin.Forms;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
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
    }
}
