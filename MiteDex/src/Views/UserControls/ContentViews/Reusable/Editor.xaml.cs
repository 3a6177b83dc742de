using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    /// <summary>
    /// A framed multi-line text box. The inner editor's text and the bound Value follow each other
    /// both ways.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Editor : Frame
    {
        #region Attributes
        /// <summary>
        /// TwoWay by default, so typed text reaches the bound source without Mode=TwoWay.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(Editor), string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(Editor), string.Empty);
        #endregion

        #region Declaration
        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        #endregion

        #region Constructors
        public Editor()
        {
            InitializeComponent();
        }
        #endregion
    }
}
