/*
 * A reusable checkbox built on a Grid, holding its state, color, label text and sizes in bindable
 * properties. A tap flips IsChecked, and because that property binds two-way by default, the new
 * state flows back to whatever source is bound to it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.Helper;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Checkbox : Grid
    {
        #region Attributes
        /// <summary>
        /// Defaults are read once from Tools.AppColor and Tools.Appdouble when these static fields
        /// initialize, so later changes to those tables do not alter the defaults.
        /// </summary>
        public static readonly BindableProperty ColorProperty = BindableProperty.Create("Color", typeof(Color), typeof(Checkbox), Tools.AppColor["M_Theme_Icon"]);
        /// <summary>
        /// TwoWay is the default mode, so consumers receive toggled values without setting Mode
        /// themselves.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay);
        public static readonly BindableProperty LabelColorProperty = BindableProperty.Create("LabelColor", typeof(Color), typeof(Checkbox), Tools.AppColor["M_Label"]);
        public static readonly BindableProperty LabelProperty = BindableProperty.Create("Label", typeof(string), typeof(Checkbox), string.Empty);
        public static readonly BindableProperty LabelSizeProperty = BindableProperty.Create("LabelSize", typeof(double), typeof(Checkbox), Tools.Appdouble["Font_Small"]);
        public static readonly BindableProperty SizeProperty = BindableProperty.Create("Size", typeof(double), typeof(Checkbox), Tools.Appdouble["Font_Medium"]);
        #endregion

        #region Declaration
        public Color Color { set { SetValue(ColorProperty, value); } get { return (Color)GetValue(ColorProperty); } }
        public bool IsChecked { set { SetValue(IsCheckedProperty, value); } get { return (bool)GetValue(IsCheckedProperty); } }
        public string Label { set { SetValue(LabelProperty, value); } get { return (string)GetValue(LabelProperty); } }
        public Color LabelColor { set { SetValue(LabelColorProperty, value); } get { return (Color)GetValue(LabelColorProperty); } }
        /// <summary>
        /// FontSizeConverter lets XAML give this as a named size such as Small, or as a number.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double LabelSize { set { SetValue(LabelSizeProperty, value); } get { return (double)GetValue(LabelSizeProperty); } }
        [TypeConverter(typeof(FontSizeConverter))]
        public double Size { set { SetValue(SizeProperty, value); } get { return (double)GetValue(SizeProperty); } }
        #endregion

        #region Constructors
        public Checkbox()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Flips IsChecked on each tap: false becomes true, and a second tap restores false.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            IsChecked = !IsChecked;
        }
    }
}
