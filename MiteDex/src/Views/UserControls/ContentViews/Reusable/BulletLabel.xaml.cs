/*
 * Defines a Label subtype that exposes the text, font size and color of a value, and the size and
 * color of a bullet, as bindable properties that XAML or bindings can set. The defaults come from
 * Tools lookups, which run once when the static fields are first initialized. The only code here
 * that touches these values is the property accessors.
 */
using MiteDex.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BulletLabel : Label
    {
        /// <summary>
        /// Bindings to Value default to TwoWay, so a change made on the control is written back to
        /// the source. When Value is unset it reads as string.Empty.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(BulletLabel), string.Empty, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Gets or sets the value property.
        /// </summary>
        /// <value>The value property.</value>
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// The default size is Tools.Appdouble["Font_Small"], captured when the type initializes,
        /// so later changes to that entry do not change the default.
        /// </summary>
        public static readonly BindableProperty ValueSizeProperty = BindableProperty.Create(nameof(ValueSize), typeof(double), typeof(BulletLabel),  Tools.Appdouble["Font_Small"], defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Gets or sets the value color.
        /// </summary>
        /// <value>The value color.</value>
        public Color ValueColor
        {
            get { return (Color)GetValue(ValueColorProperty); }
            set { SetValue(ValueColorProperty, value); }
        }
        public static readonly BindableProperty ValueColorProperty = BindableProperty.Create(nameof(ValueColor), typeof(Color), typeof(BulletLabel), Tools.AppColor["M_Label"], defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Gets or sets the value size.
        /// </summary>
        /// <value>The value size.</value>
        [TypeConverter(typeof(FontSizeConverter))]
        public double ValueSize { get => (double)GetValue(ValueSizeProperty); set => SetValue(ValueSizeProperty, value); }

        public Color BulletColor { get => (Color)GetValue(BulletColorProperty); set => SetValue(BulletColorProperty, value); }
        /// <summary>
        /// FontSizeConverter lets XAML give this value as a named size or as a number.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double BulletSize { get => (double)GetValue(BulletSizeProperty); set => SetValue(BulletSizeProperty, value); }
        /// <summary>
        /// Two fields share this line. The bullet defaults to Font_Medium for size and M_Theme_Icon
        /// for color.
        /// </summary>
        public static readonly BindableProperty BulletSizeProperty = BindableProperty.Create(propertyName: nameof(BulletSize), defaultValue: Tools.Appdouble["Font_Medium"], returnType: typeof(double), declaringType: typeof(BulletLabel), defaultBindingMode: BindingMode.TwoWay); public static readonly BindableProperty BulletColorProperty = BindableProperty.Create(propertyName: nameof(BulletColor), defaultValue: Tools.AppColor["M_Theme_Icon"], returnType: typeof(Color), declaringType: typeof(BulletLabel), defaultBindingMode: BindingMode.TwoWay);
        public BulletLabel()
        {
            // Loads the XAML half of this partial class.
            InitializeComponent();
        }
    }
}
