/*
 * Builds a settings page in code around a grouped, single-selection CollectionView whose binding
 * context is a new NotificationsVM, on which Init is called once the view tree exists. Four nested
 * loader classes give the CollectionView template factories that call back into the page, so each
 * list header, group header, item and group footer is built as a fresh view tree. The list header
 * is bound to the page's own binding context and shows policy details and contact notes with an
 * agent button. Resources are looked up in the page dictionary first, then in the application's.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.ViewModels.Menu.Settings;
using MiteDex.Views.UserControls.ContentViews.Misc;
using MiteDex.Views.UserControls.ContentViews.Misc.ListViewTemplates;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using MiteDex.Enums;

namespace MiteDex.Views.MenuPages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        /// <summary>
        /// Set to this inside InitializeComponent; the constructor reads the view model through it,
        /// so it is null until InitializeComponent has run.
        /// </summary>
        private ContentPage notificationsPage;

        /// <summary>
        /// InitializeComponent must come first: it assigns notificationsPage and creates the
        /// NotificationsVM, and reading BindingContext before that would dereference a null field.
        /// </summary>
        public NotificationsPage()
        {
            InitializeComponent();


            var viewModel = notificationsPage.BindingContext as NotificationsVM;

            viewModel.Init();
        }

        /// <summary>
        /// Builds the page by hand: a default StyleId, a localized title binding, padding, and the
        /// view model as BindingContext. The CollectionView's ItemsSource goes through the
        /// application's objectConverter with parameter SubscriptionsGroupedList; if
        /// Application.Current is null that converter is null. Header is bound to "." so the header
        /// view gets the whole view model. The footer is an empty StackLayout used only for bottom
        /// padding.
        /// </summary>
        private void InitializeComponent()
        {
            if (StyleId == null)
            {
                StyleId = "notificationsPage";
            }
            notificationsPage = this;

            var titleExtension = new TExtension { Text = "L_Notifications" };
            SetBinding(Page.TitleProperty, titleExtension.ProvideValue(null));
            SetDynamicResource(Page.PaddingProperty, "Horizontal_Thickness");
            BindingContext = new NotificationsVM();

            var collectionView = new CollectionView();

            var itemsSourceExtension = new PDExtension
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
            footer.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Bottom_Thickness");
            collectionView.Footer = footer;

            Content = collectionView;
        }

        /// <summary>
        /// Builds the list header in two framed blocks, policy number/status and contact notes. It
        /// runs again on every header load, so each call returns a new, unshared tree. A missing
        /// FramedContainer resource leaves ControlTemplate null.
        /// </summary>
        private View CreatePolicyTemplate()
        {
            var root = new StackLayout();
            root.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Layout_Small");
            root.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Vertical_Thickness");

            // Policy number and status
            var policyContainer = new ContentView
            {
                ControlTemplate = (ControlTemplate)FindResource("FramedContainer")
            };
            var policyGrid = new PolicyNumberStatusGrid();
            // Both paths are resolved against the header's binding context, the view model set as
            // Header.
            policyGrid.SetBinding(PolicyNumberStatusGrid.StatusProperty,
                ProvideBinding(new PDExtension { Text = "PolicyDetails.PolicyInstance.PolicyStatus.Label" }));
            policyGrid.SetBinding(PolicyNumberStatusGrid.NumberProperty,
                ProvideBinding(new PDExtension { Text = "PolicyDetails.PolicyInstance.InsuranceNumber" }));
            policyContainer.Content = policyGrid;
            root.Children.Add(policyContainer);

            // Contact information notes
            var contactContainer = new ContentView
            {
                ControlTemplate = (ControlTemplate)FindResource("FramedContainer")
            };
            var contactStack = new StackLayout();
            contactStack.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness");
            contactStack.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Label");

            var contactsBullet = CreateBulletLabel("L_3_phone_nums_3_email_addresses_1_phone_num");
            contactStack.Children.Add(contactsBullet);

            // Star column for the note text, Auto column so the agent button keeps its natural
            // width.
            var agentGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            agentGrid.SetDynamicResource(Grid.ColumnSpacingProperty, "Spacing_Label");

            var noPrimaryPhoneBullet = CreateBulletLabel("L_No_primary_phone_number_contact_agent");
            Grid.SetColumn(noPrimaryPhoneBullet, 0);
            Grid.SetRow(noPrimaryPhoneBullet, 0);
            agentGrid.Children.Add(noPrimaryPhoneBullet);

            var agentPageButton = new Frame
            {
                StyleId = "agentPageButton",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(agentPageButton, 1);
            Grid.SetRow(agentPageButton, 0);
            agentPageButton.SetDynamicResource(VisualElement.StyleProperty, "G_Frame");
            agentPageButton.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness_Medium");
            agentPageButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "G_DarkGreen");

            var agentTap = new TapGestureRecognizer();
            // The path is a plain string, so it resolves against the inherited context, the view
            // model from the header binding.
            agentTap.SetBinding(TapGestureRecognizer.CommandProperty, "ActionAsync");
            // Binding arguments: path ".", default mode, objectConverter, the frame itself as
            // converter parameter, no string format, and NavPages.Agent as source. The path
            // therefore yields NavPages.Agent, which objectConverter receives together with the
            // frame.
            agentTap.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                new Binding(".", BindingMode.Default, (IValueConverter)FindResource("objectConverter"), agentPageButton, null, NavPages.Agent));
            agentPageButton.GestureRecognizers.Add(agentTap);

            var agentLabel = new Label
            {
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            agentLabel.SetBinding(Label.TextProperty, ProvideBinding(new TExtension { Text = "L_My_Agent" }));
            agentPageButton.Content = agentLabel;
            agentGrid.Children.Add(agentPageButton);
            contactStack.Children.Add(agentGrid);

            var notificationsBullet = CreateBulletLabel("L_Click_to_view_update_notifications");
            contactStack.Children.Add(notificationsBullet);

            contactContainer.Content = contactStack;
            root.Children.Add(contactContainer);

            return root;
        }

        /// <summary>
        /// Shared by the three contact notes: binds the localized text for textKey and takes both
        /// colors from dynamic resources, so theme changes restyle them.
        /// </summary>
        private static BulletLabel CreateBulletLabel(string textKey)
        {
            var bulletLabel = new BulletLabel();
            bulletLabel.SetBinding(BulletLabel.ValueProperty, ProvideBinding(new TExtension { Text = textKey }));
            bulletLabel.SetDynamicResource(BulletLabel.ValueColorProperty, "M_Label");
            bulletLabel.SetDynamicResource(BulletLabel.BulletColorProperty, "M_Theme_Icon");
            return bulletLabel;
        }

        /// <summary>
        /// Passes a null service provider, so it only works for extensions whose ProvideValue does
        /// not need one.
        /// </summary>
        private static BindingBase ProvideBinding(IMarkupExtension<BindingBase> extension)
        {
            return extension.ProvideValue(null);
        }

        /// <summary>
        /// Page resources win over application resources with the same key. Returns null when
        /// neither has the key, and the callers' casts pass that null on.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Builds a new DataTemplate on each call; GroupHeaderTemplateLoader creates content from
        /// it straight away.
        /// </summary>
        private DataTemplate CreateGroupHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new ListGroupHeaderView();

                // Three bindings on "." feed the group object itself through textConverter, told
                // apart only by the converter parameter.
                header.SetBinding(ListGroupHeaderView.HeaderProperty,
                    new Binding(".", converter: GetConverter("textConverter"), converterParameter: "ListGroupHeaderLabel"));
                header.SetBinding(ListGroupHeaderView.IconProperty,
                    new Binding(".", converter: GetConverter("textConverter"), converterParameter: "ListGroupHeaderIcon"));
                header.SetBinding(ListGroupHeaderView.ProxyProperty,
                    new Binding(".", converter: GetConverter("textConverter"), converterParameter: "ListGroupHeaderProxy"));
                // The group header's own context is the group, so the command is reached through
                // the page as explicit source, BindingContext.Action on the view model.
                header.SetBinding(ListGroupHeaderView.CommandProperty,
                    new Binding("BindingContext.Action", source: this));
                // RelativeBindingSource.Self reads the header's own Proxy property, filled by the
                // binding above, rather than a property of the group.
                header.SetBinding(ListGroupHeaderView.CommandParameterProperty,
                    new Binding("Proxy", converter: GetConverter("objectConverter"), converterParameter: "ADD_NEW_ListItem", source: RelativeBindingSource.Self));
                header.SetBinding(ListGroupHeaderView.HasActionIconProperty,
                    new Binding("Proxy", converter: GetConverter("visibilityConverter"), converterParameter: "ListGroupAddButton", source: RelativeBindingSource.Self));

                return header;
            });
        }

        /// <summary>
        /// Unlike FindResource, a missing page entry falls through to the application indexer with
        /// no null checks, and the direct cast throws if the value is not an IValueConverter.
        /// </summary>
        private IValueConverter GetConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (IValueConverter)value;

            return (IValueConverter)Application.Current.Resources[key];
        }

        /// <summary>
        /// Item layout: name and status on one row, then a separator.
        /// </summary>
        private DataTemplate CreateNotificationTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Spacing = 0 };

                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                grid.SetDynamicResource(Grid.ColumnSpacingProperty, "Spacing_Layout");
                // Visibility comes from the item's IsEmpty through visibilityConverter with
                // parameter INVERT. Only the grid is bound, so the separator below stays in the
                // layout either way.
                grid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmpty",
                    converter: FindResource("visibilityConverter") as IValueConverter,
                    converterParameter: "INVERT"));
                grid.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness_Cell");

                var nameLabel = new Label();
                Grid.SetColumn(nameLabel, 0);
                Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "DisplayName");
                nameLabel.SetBinding(Element.AutomationIdProperty, "AutomationId");
                nameLabel.SetDynamicResource(Label.FontSizeProperty, "Font_Medium");
                grid.Children.Add(nameLabel);

                var statusLabel = new Label();
                Grid.SetColumn(statusLabel, 1);
                Grid.SetRow(statusLabel, 0);
                // OptIn is turned into display text by textConverter with parameter
                // Active_Inactive.
                statusLabel.SetBinding(Label.TextProperty, new Binding("OptIn",
                    converter: FindResource("textConverter") as IValueConverter,
                    converterParameter: "Active_Inactive"));
                grid.Children.Add(statusLabel);

                layout.Children.Add(grid);

                var separator = new BoxView();
                separator.SetDynamicResource(VisualElement.StyleProperty, "G_Box");
                layout.Children.Add(separator);

                return layout;
            });
        }

        /// <summary>
        /// Group footer: the L_None label, then a spacer label that only adds padding.
        /// </summary>
        private object CreateNoneFooter()
        {
            var noneText = new TExtension { Text = "L_None" };

            var noneLabel = new Label();
            noneLabel.SetBinding(Label.TextProperty, noneText.ProvideValue(null));
            // Arguments are path, mode, converter and converter parameter, so visibilityConverter
            // gets the group object with EMPTY_LIST.
            noneLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", BindingMode.Default, FindStaticResource("visibilityConverter") as IValueConverter, "EMPTY_LIST"));
            noneLabel.SetDynamicResource(Label.PaddingProperty, "Thickness_Cell");

            var spacerLabel = new Label();
            spacerLabel.SetDynamicResource(Label.PaddingProperty, "Thickness");

            var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(noneLabel);
            layout.Children.Add(spacerLabel);
            return layout;
        }

        /// <summary>
        /// Same lookup order and null result as FindResource.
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

        /// <summary>
        /// Each loader keeps a back-reference to the page, and the DataTemplate calls
        /// LoadDataTemplate whenever the CollectionView needs a new view.
        /// </summary>
        private sealed class HeaderTemplateLoader
        {
            internal NotificationsPage root;

            /// <summary>
            /// Returns the built view directly, with no inner DataTemplate.
            /// </summary>
            internal object LoadDataTemplate() => root.CreatePolicyTemplate();
        }

        private sealed class GroupHeaderTemplateLoader
        {
            internal NotificationsPage root;

            /// <summary>
            /// Builds an inner DataTemplate, then creates its content at once, so each call yields
            /// a new header view.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateGroupHeaderTemplate().CreateContent();
        }

        private sealed class ItemTemplateLoader
        {
            internal NotificationsPage root;

            /// <summary>
            /// Same pattern as the group header loader, here for each notification item.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateNotificationTemplate().CreateContent();
        }

        private sealed class GroupFooterTemplateLoader
        {
            internal NotificationsPage root;

            /// <summary>
            /// Like the header loader, returns the built view directly.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateNoneFooter();
        }
    }
}
