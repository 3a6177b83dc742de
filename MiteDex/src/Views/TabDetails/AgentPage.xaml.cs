/*
 * Code-behind for a build-time-compiled XAML page that only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.TabDetails
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class AgentPage
  {
    public AgentPage()
    {
      // Builds the XAML-declared controls, which can only be used after this call.
      InitializeComponent();
    }
  }
}
