/*
 * Code-behind for a compiled XAML grid that shows a policy number and its status. It declares four
 * bindable properties for the grid's markup to bind to: alignment, label font size, number and
 * status. The constructor builds the markup's content.
 */
using MiteDex.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Misc
{
    /// <summary>
    /// Two lines, the policy number and the policy status; the status is coloured by
    /// colorConverter's Policy_Status rule.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PolicyNumberStatusGrid : Grid
    {
        #region Attributes
        public static readonly BindableProperty AlignmentProperty = BindableProperty.Create(nameof(Alignment), typeof(TextAlignment), typeof(PolicyNumberStatusGrid), TextAlignment.Start);
        /// <summary>
        /// The default font size is read from Tools.Appdouble["Font_Small"] once, when the class is
        /// first used. A later change to that entry does not change the default.
        /// </summary>
        public static readonly BindableProperty LabelSizeProperty = BindableProperty.Create(nameof(LabelSize), typeof(double), typeof(PolicyNumberStatusGrid), Tools.Appdouble["Font_Small"]);
        /// <summary>
        /// Number and Status default to an empty string, so reading them before they are set never
        /// gives null.
        /// </summary>
        public static readonly BindableProperty NumberProperty = BindableProperty.Create(nameof(Number), typeof(string), typeof(PolicyNumberStatusGrid), string.Empty);
        public static readonly BindableProperty StatusProperty = BindableProperty.Create(nameof(Status), typeof(string), typeof(PolicyNumberStatusGrid), string.Empty);
        #endregion

        #region Declaration
        public TextAlignment Alignment { get => (TextAlignment)GetValue(AlignmentProperty); set => SetValue(AlignmentProperty, value); }
        public double LabelSize { get => (double)GetValue(LabelSizeProperty); set => SetValue(LabelSizeProperty, value); }
        public string Number { get => (string)GetValue(NumberProperty); set => SetValue(NumberProperty, value); }
        public string Status { get => (string)GetValue(StatusProperty); set => SetValue(StatusProperty, value); }
        #endregion

        #region Constructors
        public PolicyNumberStatusGrid()
        {
            InitializeComponent();
        }
        #endregion
    }
}
