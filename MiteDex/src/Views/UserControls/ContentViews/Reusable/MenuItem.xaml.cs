using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    /// <summary>
    /// One entry of the side menu. A tap sends CurrentMenu through objectConverter, which plays the
    /// press effect on the first child and hands the view model an (Action, Value, IsLogout) tuple.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItem : Grid
    {
        #region Attributes
        public static readonly BindableProperty CurrentMenuProperty = BindableProperty.Create(nameof(CurrentMenu), typeof(Enums.ContentViews), typeof(MenuItem), Enums.ContentViews.NULL);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(MenuItem), string.Empty);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(MenuItem), string.Empty);
        #endregion

        #region Declaration
        public Enums.ContentViews CurrentMenu { get => (Enums.ContentViews)GetValue(CurrentMenuProperty); set => SetValue(CurrentMenuProperty, value); }
        public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        #endregion

        #region Constructors
        public MenuItem()
        {
            InitializeComponent();
        }
        #endregion
    }
}
