using MiteDex.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    /// <summary>
    /// One tab of the policy carousel. It is selected while Current equals Param; a tap sends Param
    /// to the view model's Action.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tab : Frame
    {
        #region Attributes
        public static readonly BindableProperty CurrentProperty = BindableProperty.Create(nameof(Current), typeof(string), typeof(Tab), string.Empty);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(Tab), string.Empty);
        public static readonly BindableProperty ParamProperty = BindableProperty.Create(nameof(Param), typeof(string), typeof(Tab), string.Empty);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Tab), string.Empty);
        #endregion

        #region Declaration
        public string Current { get => (string)GetValue(CurrentProperty); set => SetValue(CurrentProperty, value); }
        public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public string Param { get => (string)GetValue(ParamProperty); set => SetValue(ParamProperty, value); }
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        #endregion

        #region Constructors
        public Tab()
        {
            InitializeComponent();
            // ScaleAction turns this colour white on selection and back to gray on deselection;
            // an unselected tab starts gray.
            stack.Resources["G_DynamicColor"] = Tools.AppColor["G_MediumGray"];
        }
        #endregion
    }
}
