/*
 * Loads the page's XAML markup at runtime, then copies three named elements from it into fields so
 * code can reach them.
 */
namespace MiteDex.Views.TabClaims
{
    using MiteDex.Enums;
    using MiteDex.Models;
    using Newtonsoft.Json;
    using System.Runtime.CompilerServices;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ListPage : ContentPage
    {
        private void __InitComponentRuntime()
        {
            // This must run before the lookups below, because the names only exist once the markup
            // is loaded.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ListPage));
            // Each lookup matches the string to an x:Name in the markup.
            listPage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "listPage");
            nonPhotoActionStack = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "nonPhotoActionStack");
            noItemsLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "noItemsLabel");
        }
    }
}
