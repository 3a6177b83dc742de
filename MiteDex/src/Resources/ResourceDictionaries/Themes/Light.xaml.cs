/*
 * Code-behind for the light theme's resource dictionary, compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Resources.ResourceDictionaries.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Light : ResourceDictionary
    {
        //singleton
        public static readonly ResourceDictionary Resource = new Light();

        /// <summary>
        /// InitializeComponent loads the XAML resources; the static Resource field builds one
        /// shared instance when the type initializes.
        /// </summary>
        public Light() { InitializeComponent(); }
    }
}
