using System;
using System.Linq;
using MiteDex.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    /// <summary>
    /// Shows Value, or PlaceHolder while Value is empty, and opens its child Picker on a tap (the
    /// Picker itself is kept hidden by the app's Picker style).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Combobox : Grid
    {
        #region Attributes
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(Combobox), string.Empty, propertyChanged: OnPlaceHolderChanged);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(Combobox), string.Empty);
        #endregion

        #region Declaration
        public string PlaceHolder { get => (string)GetValue(PlaceHolderProperty); set => SetValue(PlaceHolderProperty, value); }
        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        #endregion

        #region Constructors
        public Combobox()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// The shown text is bound to Value, so a new placeholder re-reads Value to be shown.
        /// </summary>
        private static void OnPlaceHolderChanged(BindableObject bindable, object oldValue, object newValue)
            => ((Combobox)bindable).OnPropertyChanged(nameof(Value));

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Children.OfType<Picker>().FirstOrDefault()?.Open();
        }
    }
}
