using System.Net.Http;
using MiteDex.ApiHelper;
using MiteDex.Common;
using MiteDex.Models;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;

namespace MiteDex.Views.TabClaims
{    
    public partial class NewClaimPage : ContentPage
    {
    }
}
