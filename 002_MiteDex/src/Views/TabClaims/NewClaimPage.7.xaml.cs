using MiteDex.Model;
using MiteDex.ViewModels;
using MiteDex.ViewModels.TabClaims;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XFCarouselView.Models;

namespace MiteDex.Views.TabClaims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewClaimPage : ContentPage
    {
    }
}
