using MiteDex.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.Helper.MarkupExtensions;

namespace MiteDex.Views.MenuPages.Settings
{
    public partial class NotificationsPage : ContentPage
    {
        private object L_None_DataTemplate()
        {
            IMarkupExtension<BindingBase> noneText = new TExtension { Text = "L_None" };

            var noneLabel = new Label();
            noneLabel.SetBinding(Label.TextProperty, noneText.ProvideValue(null));
            // Binds to the item itself; the converter gets "EMPTY_LIST" as its parameter and
            // decides visibility from that, so the label shows only when the converter's result
            // allows it.
            noneLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", BindingMode.Default, FindStaticResource("visibilityConverter") as IValueConverter, "EMPTY_LIST"));
            noneLabel.SetDynamicResource(Label.PaddingProperty, "Thickness_Cell");

            var spacerLabel = new Label();
            // Padded empty label below the message adds spacing, since Spacing is zero.
            spacerLabel.SetDynamicResource(Label.PaddingProperty, "Thickness");

            var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(noneLabel);
            layout.Children.Add(spacerLabel);
            return layout;
        }

        /// <summary>
        /// Page resources win over application resources; returns null when neither has the key,
        /// and the caller's "as" cast then passes a null converter.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
