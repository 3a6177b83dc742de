/*
 * A list cell whose layout is defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryCell : ViewCell
    {
        public HistoryCell()
        {
            // Builds the XAML layout; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
