using System;
using MiteDex.Views.UserControls.ContentViews.Misc.ListViewTemplates;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.MenuPages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds each group header in code so that every binding can resolve its converter through
        /// GetConverter, with the page's own resources taking priority over the application's.
        /// </summary>
        private DataTemplate CreateGroupHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new ListGroupHeaderView();

                header.SetBinding(ListGroupHeaderView.HeaderProperty,
                    new Binding(".", converter: GetConverter("textConverter"), converterParameter: "ListGroupHeaderLabel"));
                header.SetBinding(ListGroupHeaderView.IconProperty,
                    new Binding(".", converter: GetConverter("textConverter"), converterParameter: "ListGroupHeaderIcon"));
                // CommandParameter and HasActionIcon bind to Proxy on this same header, so they
                // are derived from whatever this converter returns rather than from the group item
                // itself.
                header.SetBinding(ListGroupHeaderView.ProxyProperty,
                    new Binding(".", converter: GetConverter("textConverter"), converterParameter: "ListGroupHeaderProxy"));
                // The source is the page, so every header calls the one command on the page's
                // current binding context.
                header.SetBinding(ListGroupHeaderView.CommandProperty,
                    new Binding("BindingContext.Action", source: this));
                header.SetBinding(ListGroupHeaderView.CommandParameterProperty,
                    new Binding("Proxy", converter: GetConverter("objectConverter"), converterParameter: "ADD_NEW_ListItem", source: RelativeBindingSource.Self));
                header.SetBinding(ListGroupHeaderView.HasActionIconProperty,
                    new Binding("Proxy", converter: GetConverter("visibilityConverter"), converterParameter: "ListGroupAddButton", source: RelativeBindingSource.Self));

                return header;
            });
        }

        /// <summary>
        /// An application resource missing the key raises KeyNotFoundException, and a resource of
        /// another type fails the cast.
        /// </summary>
        private IValueConverter GetConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (IValueConverter)value;

            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
