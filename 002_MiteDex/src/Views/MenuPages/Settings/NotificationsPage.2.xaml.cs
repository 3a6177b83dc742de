using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.ViewModels.Menu.Settings;

namespace MiteDex.Views.MenuPages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationsPage : ContentPage
	{
        /// <summary>
        /// Holds this page as the root reference that the XAML-style names resolve against.
        /// </summary>
        private ContentPage notificationsPage;

        /// <summary>
        /// Sets the title, padding, view model and grouped list with header, group headers, items,
        /// footers and padded footer.
        /// </summary>
        private void InitializeComponent()
        {
            if (StyleId == null)
            {
                StyleId = "notificationsPage";
            }
            notificationsPage = this;

            IMarkupExtension<BindingBase> titleExtension = new TExtension { Text = "L_Notifications" };
            SetBinding(Page.TitleProperty, titleExtension.ProvideValue(null));
            SetDynamicResource(Page.PaddingProperty, "Horizontal_Thickness");
            BindingContext = new NotificationsVM();

            var collectionView = new CollectionView();

            IMarkupExtension<BindingBase> itemsSourceExtension = new PDExtension
            {
                Converter = Application.Current?.Resources["objectConverter"] as IValueConverter,
                ConverterParameter = "SubscriptionsGroupedList",
                Text = "Subscription.FirstOrDefault"
            };
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, itemsSourceExtension.ProvideValue(null));
            collectionView.SetBinding(StructuredItemsView.HeaderProperty, new Binding("."));
            collectionView.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("SelectedItem"));
            collectionView.SelectionMode = SelectionMode.Single;
            collectionView.IsGrouped = true;
            collectionView.SetDynamicResource(View.MarginProperty, "Thickness");

            collectionView.HeaderTemplate = new DataTemplate(new HeaderTemplateLoader { root = this }.LoadDataTemplate);
            collectionView.GroupHeaderTemplate = new DataTemplate(new GroupHeaderTemplateLoader { root = this }.LoadDataTemplate);
            collectionView.ItemTemplate = new DataTemplate(new ItemTemplateLoader { root = this }.LoadDataTemplate);
            collectionView.GroupFooterTemplate = new DataTemplate(new GroupFooterTemplateLoader { root = this }.LoadDataTemplate);

            var footer = new StackLayout();
            footer.SetDynamicResource(Layout.PaddingProperty, "Bottom_Thickness");
            collectionView.Footer = footer;

            Content = collectionView;
        }
	}
}
