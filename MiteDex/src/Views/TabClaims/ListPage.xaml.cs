/*
 * Builds the claims list page entirely in code: InitializeComponent creates a ListVM as the
 * BindingContext, then a ListView whose header holds an add row or two photo rows, chosen from
 * PageTitle through the visibility converter. Below them sits an empty-list message or a delete
 * hint, and each list row comes from LoadDataTemplate. The constructor then reads the view model
 * back and gives it the page's Navigation. Converters and translations are looked up while
 * building, so the application resources must hold them before the page is constructed.
 */
using System;
using MiteDex.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using MiteDex.Helper.Behaviors;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.ViewModels.TabClaims;
using Xamarin.Forms.Internals;

namespace MiteDex.Views.TabClaims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListPage : ContentPage
    {
        /// <summary>
        /// Set in InitializeComponent, or by name lookup when the XAML is loaded at run time;
        /// listPage is the page itself and is passed as the color converter's parameter.
        /// </summary>
        private ContentPage listPage;
        private StackLayout nonPhotoActionStack;
        private Label noItemsLabel;

        /// <summary>
        /// Holds the ListVM that was the BindingContext at construction; assigning a new
        /// BindingContext later does not change it.
        /// </summary>
        public ListVM VM { get; }

        public ListPage()
        {
            InitializeComponent();

            // BindingContext is the ListVM that InitializeComponent creates.
            VM = (ListVM)BindingContext;
            VM.CurrentNavigation = Navigation;
        }

        /// <summary>
        /// Builds the whole page in code; the photo rows show only when nonPhotoActionStack is
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            listPage = this;

            SetBinding(TitleProperty, new Binding("PageTitle", converter: GetConverter("textConverter"), converterParameter: "TRANSLATE"));
            SetBinding(NavigationPage.BackButtonTitleProperty, Translate("L_Back"));
            BindingContext = new ListVM();

            Resources.Add("listBackgroundStyle", new Style(typeof(ListView)));

            var grayBackgroundStyle = new Style(typeof(ListView));
            grayBackgroundStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("M_Gray1") });
            Resources.Add("grayBG", grayBackgroundStyle);

            var backgroundStyle = new Style(typeof(ListView));
            backgroundStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("M_Background") });
            Resources.Add("m_BG", backgroundStyle);

            var contentView = new ContentView();
            contentView.SetDynamicResource(TemplatedView.ControlTemplateProperty, "activityIndicator");

            var listView = new ListView();
            listView.SetBinding(ListView.ItemsSourceProperty, new Binding("ItemsSource"));
            listView.SetDynamicResource(StyleProperty, "listBackgroundStyle");

            var itemTappedBehavior = new EventToCommandBehavior();
            itemTappedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemTapped");
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("Action"));
            itemTappedBehavior.Converter = GetConverter("eventArgsConverter");
            listView.Behaviors.Add(itemTappedBehavior);

            var header = new StackLayout { Spacing = 0 };
            header.SetDynamicResource(BackgroundColorProperty, "M_Gray1");
            header.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Top_Thickness_Medium");

            var countColorLabel = new Label { IsVisible = false };
            countColorLabel.SetBinding(Label.TextColorProperty, new Binding("ItemsSource.Count", converter: GetConverter("colorConverter"), converterParameter: listPage));
            header.Children.Add(countColorLabel);

            nonPhotoActionStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End
            };
            nonPhotoActionStack.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness_Cell");
            nonPhotoActionStack.SetDynamicResource(BackgroundColorProperty, "M_Background");
            nonPhotoActionStack.SetBinding(IsVisibleProperty, new Binding("PageTitle", converter: GetConverter("visibilityConverter"), converterParameter: "Non_Photo_ListPage"));

            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Action"));
            addTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("PageTitle", converter: GetConverter("objectConverter"), converterParameter: "ADD_NEW_ListItem"));
            nonPhotoActionStack.GestureRecognizers.Add(addTap);

            var addLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
            addLabel.SetDynamicResource(Label.TextColorProperty, "M_Label");
            addLabel.SetDynamicResource(Label.FontSizeProperty, "Font_Small");
            var addText = new FormattedString();
            var addWordSpan = new Span();
            addWordSpan.SetBinding(Span.TextProperty, Translate("L_Add"));
            addText.Spans.Add(addWordSpan);
            addText.Spans.Add(new Span { Text = " " });
            var addItemSpan = new Span();
            addItemSpan.SetBinding(Span.TextProperty, new Binding("PageTitle", converter: GetConverter("textConverter"), converterParameter: "Claim_ListPage_Action_Label"));
            addText.Spans.Add(addItemSpan);
            addLabel.FormattedText = addText;
            nonPhotoActionStack.Children.Add(addLabel);
            nonPhotoActionStack.Children.Add(CreateIconLabel());
            header.Children.Add(nonPhotoActionStack);

            var photoActionStack = new StackLayout { Spacing = 0 };
            photoActionStack.SetBinding(IsVisibleProperty, new Binding("IsVisible", converter: GetConverter("visibilityConverter"), converterParameter: "INVERT", source: nonPhotoActionStack));
            photoActionStack.SetDynamicResource(BackgroundColorProperty, "M_Background");
            photoActionStack.Children.Add(CreatePhotoActionRow("Camera", "L_Take_A_Picture"));
            var separator = new BoxView();
            separator.SetDynamicResource(StyleProperty, "G_Box");
            photoActionStack.Children.Add(separator);
            photoActionStack.Children.Add(CreatePhotoActionRow("Photo Library", "L_Open_Photo_Library"));
            header.Children.Add(photoActionStack);

            var emptyListStack = new StackLayout { Spacing = 0 };
            emptyListStack.SetDynamicResource(BackgroundColorProperty, "M_Gray1");
            emptyListStack.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Horizontal_Thickness_Cell");

            noItemsLabel = new Label();
            noItemsLabel.SetDynamicResource(Label.TextColorProperty, "M_Label");
            noItemsLabel.SetDynamicResource(Label.FontSizeProperty, "Font_Micro");
            noItemsLabel.SetDynamicResource(View.MarginProperty, "Vertical_Thickness_Small");
            noItemsLabel.SetBinding(IsVisibleProperty, new Binding("ItemsSource.Count", converter: GetConverter("visibilityConverter"), converterParameter: "COUNT"));
            var emptyText = new FormattedString();
            var currentlyNoSpan = new Span();
            currentlyNoSpan.SetBinding(Span.TextProperty, Translate("L_Currently_no"));
            emptyText.Spans.Add(currentlyNoSpan);
            emptyText.Spans.Add(new Span { Text = " " });
            var emptyItemSpan = new Span();
            emptyItemSpan.SetBinding(Span.TextProperty, new Binding("PageTitle", converter: GetConverter("textConverter"), converterParameter: "Claim_EmptyList_Label"));
            emptyText.Spans.Add(emptyItemSpan);
            emptyText.Spans.Add(new Span { Text = " " });
            var isAddedSpan = new Span();
            isAddedSpan.SetBinding(Span.TextProperty, Translate("L_is_added"));
            emptyText.Spans.Add(isAddedSpan);
            noItemsLabel.FormattedText = emptyText;
            emptyListStack.Children.Add(noItemsLabel);

            var deleteHintLabel = new Label();
            deleteHintLabel.SetDynamicResource(Label.TextColorProperty, "M_Label");
            deleteHintLabel.SetDynamicResource(Label.FontSizeProperty, "Font_Micro");
            deleteHintLabel.SetBinding(Label.TextProperty, new Binding(".", converter: GetConverter("textConverter"), converterParameter: "Device_Specific_Delete"));
            deleteHintLabel.HorizontalTextAlignment = TextAlignment.Center;
            deleteHintLabel.SetBinding(IsVisibleProperty, new Binding("IsVisible", converter: GetConverter("visibilityConverter"), converterParameter: "INVERT", source: noItemsLabel));
            deleteHintLabel.SetDynamicResource(View.MarginProperty, "Vertical_Thickness_Small");
            emptyListStack.Children.Add(deleteHintLabel);
            header.Children.Add(emptyListStack);

            listView.Header = header;
            listView.ItemTemplate = new DataTemplate(LoadDataTemplate);

            contentView.Content = listView;
            Content = contentView;
        }

        /// <summary>
        /// Builds one header row with a translated label and the add icon; tapping it runs the
        /// inherited ActionAsync command, and it is called once for the camera and once for the
        /// photo library.
        /// </summary>
        private StackLayout CreatePhotoActionRow(string source, string labelKey)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End
            };
            row.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness_Cell");

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ActionAsync"));
            // The parameter is the literal source name, and ActionAsync on the binding context
            // branches on it to pick the camera or the photo library.
            tap.CommandParameter = source;
            row.GestureRecognizers.Add(tap);

            var label = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
            label.SetBinding(Label.TextProperty, Translate(labelKey));
            label.SetDynamicResource(Label.TextColorProperty, "M_Label");
            label.SetDynamicResource(Label.FontSizeProperty, "Font_Small");
            row.Children.Add(label);
            row.Children.Add(CreateIconLabel());
            return row;
        }

        /// <summary>
        /// Returns a new label on each call because a view can have only one parent, and each row
        /// needs its own icon.
        /// </summary>
        private static Label CreateIconLabel()
        {
            // Glyph code from the icon font that the G_IconLabel style supplies; without that
            // style it shows as an unknown character.
            var iconLabel = new Label { Text = Icomoon.Add };
            iconLabel.SetDynamicResource(StyleProperty, "G_IconLabel");
            iconLabel.SetDynamicResource(Label.FontSizeProperty, "Font_Small");
            iconLabel.HorizontalOptions = LayoutOptions.End;
            return iconLabel;
        }

        private static BindingBase Translate(string key)
        {
            // The TExtension is used outside XAML, so ProvideValue gets a null service provider;
            // this only works while that extension ignores the provider.
            return new TExtension { Text = key }.ProvideValue(null);
        }

        private static IValueConverter GetConverter(string key)
        {
            // Throws KeyNotFoundException if the converter isn't registered in the application
            // resources, so they must be added before this page is built.
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
