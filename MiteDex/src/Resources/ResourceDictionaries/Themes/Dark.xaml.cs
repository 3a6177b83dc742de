/*
 * Code-behind for the dark theme's resource dictionary, compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Resources.ResourceDictionaries.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dark : ResourceDictionary
    {
        //singleton
        public static readonly ResourceDictionary Resource = new Dark();

        /// <summary>
        /// InitializeComponent loads the XAML resources; the static Resource field builds one
        /// shared instance when the type initializes.
        /// </summary>
        public Dark() { InitializeComponent(); }
    }
}
