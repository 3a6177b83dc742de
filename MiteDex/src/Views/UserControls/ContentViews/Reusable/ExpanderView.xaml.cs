/*
 * Opens and closes a panel under a heading row. A tap flips IsExpanded. Changes to IsExpanded and
 * to ContentTemplate both run one handler, which sets the arrow glyph, builds or clears the panel
 * content, and shows or hides it. The handler writes to the named elements arrow and
 * expandedContent, so those elements must exist before either property changes.
 */
using System;
using MiteDex.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    /// <summary>
    /// A heading row that opens and closes a panel built from ContentTemplate. The panel is built
    /// anew each time it opens, so it shows fresh data, and dropped when it closes.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpanderView : StackLayout
    {
        #region Attributes
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool), typeof(ExpanderView), false);
        /// <summary>
        /// This property also triggers OnExpandedChanged, so setting a template while the panel is
        /// open rebuilds the panel from the new template.
        /// </summary>
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(ExpanderView), null, propertyChanged: OnExpandedChanged);
        public static readonly BindableProperty HeadingProperty = BindableProperty.Create(nameof(Heading), typeof(string), typeof(ExpanderView), string.Empty);
        /// <summary>
        /// The default colour is read from Tools.AppColor once, when the type is first used.
        /// </summary>
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(ExpanderView), Tools.AppColor["M_Theme_Icon"]);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(ExpanderView), string.Empty);
        /// <summary>
        /// TwoWay by default, so a tap that opens or closes the panel is reported to a bound source.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(ExpanderView), false, BindingMode.TwoWay, propertyChanged: OnExpandedChanged);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(ExpanderView), string.Empty);
        #endregion

        #region Declaration
        public bool Checked { get => (bool)GetValue(CheckedProperty); set => SetValue(CheckedProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
        public string Heading { get => (string)GetValue(HeadingProperty); set => SetValue(HeadingProperty, value); }
        public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty, value); }
        public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }
        public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        #endregion

        #region Constructors
        public ExpanderView()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// The handler reads IsExpanded from the control rather than from newValue, because a
        /// ContentTemplate change also runs it and then passes a template as newValue. For example,
        /// tapping a closed expander makes IsExpanded true: the arrow shows NavUp, a new view is
        /// created and the panel appears. Tapping again shows NavDown, drops the view and hides the
        /// panel.
        /// </summary>
        private static void OnExpandedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expanderView = (ExpanderView)bindable;
            var isExpanded = expanderView.IsExpanded;

            // The glyphs are the same pair ExpandableCellView uses for closed and open.
            expanderView.arrow.Text = isExpanded ? Icomoon.NavUp : Icomoon.NavDown;
            // CreateContent returns object, so a null template or a root that is not a View leaves
            // the panel empty instead of throwing.
            expanderView.expandedContent.Content = isExpanded ? expanderView.ContentTemplate?.CreateContent() as View : null;
            expanderView.expandedContent.IsVisible = isExpanded;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Setting the property, rather than calling the handler, sends the new state through
            // the TwoWay binding. Because the value always changes, OnExpandedChanged runs on
            // every tap.
            IsExpanded = !IsExpanded;
        }
    }
}
