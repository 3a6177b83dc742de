/*
 * Builds the account screen entirely in code: a scroll view whose stack holds three framed cards
 * for the policy holder's name, the addresses and the contact details. Each card builder makes a
 * header and a padded body, then hands the stack to CreateFrame, which applies the shared frame
 * and stack styles. Every text label gets its value from a binding produced by a TExtension or
 * PDExtension through ProvideBinding. Sizes, colours and spacings are DynamicResource keys, so
 * they follow the application's resources at run time.
 */
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountView : ContentView
    {
        public AccountView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The stack style is registered in mainStack's own resources, not in the application's.
        /// Each card asks for it by key through SetDynamicResource, and that lookup walks the
        /// parent chain. The cards therefore pick it up only once they are children of mainStack.
        /// </summary>
        private void InitializeComponent()
        {
            var outerStackStyle = new Style(typeof(StackLayout));
            outerStackStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("M_Background") });
            outerStackStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.IsClippedToBoundsProperty, Value = true });
            outerStackStyle.Setters.Add(new Setter { Property = StackLayout.SpacingProperty, Value = new DynamicResource("Spacing_Label") });
            outerStackStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(1, 1, 1, 1) });

            var mainStack = new StackLayout();
            mainStack.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Layout_Small");
            mainStack.Resources.Add("outerStackStyle", outerStackStyle);

            mainStack.Children.Add(CreatePolicyHolderFrame());
            mainStack.Children.Add(CreateAddressFrame());
            mainStack.Children.Add(CreateContactFrame());

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = mainStack
            };
            scrollView.SetDynamicResource(View.MarginProperty, "Top_Thickness");

            Content = scrollView;
        }

        /// <summary>
        /// Unlike the other two cards, its header stack is horizontal, and its body holds only the
        /// holder's name.
        /// </summary>
        private static Frame CreatePolicyHolderFrame()
        {
            var outerStack = new StackLayout();
            outerStack.Children.Add(CreateHeader("L_Policy_Holder_Name", StackOrientation.Horizontal));

            var nameStack = new StackLayout();
            nameStack.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness");
            nameStack.Children.Add(CreateDetailLabel(new PDExtension { Text = "PolicyDetails.PolicyHolder.FullName" }));
            outerStack.Children.Add(nameStack);

            return CreateFrame(outerStack);
        }

        private static Frame CreateAddressFrame()
        {
            var outerStack = new StackLayout();
            outerStack.Children.Add(CreateHeader("L_Address_Information", StackOrientation.Vertical));

            var bodyStack = new StackLayout();
            bodyStack.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Layout");
            bodyStack.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness");
            // The mailing address uses a plain bold detail label, while the garaged address goes
            // through CreateConvertedLabel, so only the garaged address is passed through the
            // shared text converter.
            bodyStack.Children.Add(CreateField("L_Mailing_Address",
                CreateDetailLabel(new PDExtension { Text = "PolicyDetails.PolicyInstance.MailingAddress.FullAddress" })));
            bodyStack.Children.Add(CreateField("L_Garaged_Address",
                CreateConvertedLabel("PolicyDetails.PolicyInstance.GarageAddress.FullAddress")));
            outerStack.Children.Add(bodyStack);

            return CreateFrame(outerStack);
        }

        private static Frame CreateContactFrame()
        {
            var outerStack = new StackLayout();
            outerStack.Children.Add(CreateHeader("L_Contact_Info", StackOrientation.Vertical));

            var bodyStack = new StackLayout();
            bodyStack.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Layout");
            bodyStack.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness");
            bodyStack.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Background");

            // The three columns hold the caption, a colon and the number; the star column takes
            // the remaining width. Three rows are defined, but only rows 0 and 1 receive children.
            var phoneGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            phoneGrid.SetDynamicResource(Grid.ColumnSpacingProperty, "Spacing_Label");
            phoneGrid.SetDynamicResource(Grid.RowSpacingProperty, "Spacing_Label");

            phoneGrid.Children.Add(CreateTranslatedLabel("L_Home"), 0, 0);
            phoneGrid.Children.Add(new Label { Text = ":" }, 1, 0);
            phoneGrid.Children.Add(CreateConvertedLabel("PolicyDetails.PolicyInstance.HomePhone.Number"), 2, 0);
            phoneGrid.Children.Add(CreateTranslatedLabel("L_Cell"), 0, 1);
            phoneGrid.Children.Add(new Label { Text = ":" }, 1, 1);
            phoneGrid.Children.Add(CreateConvertedLabel("PolicyDetails.PolicyInstance.CellPhone.Number"), 2, 1);

            bodyStack.Children.Add(CreateField("L_Phone_Nums", phoneGrid));

            // AppValues.UserEmail is supplied as both TargetNullValue and FallbackValue for the
            // email binding.
            var emailExtension = new PDExtension
            {
                TargetNullValue = AppValues.UserEmail,
                FallbackValue = AppValues.UserEmail,
                Text = "PolicyDetails.PolicyInstance.EmailAddress.Address"
            };
            bodyStack.Children.Add(CreateField("L_Email_Address", CreateDetailLabel(emailExtension)));

            outerStack.Children.Add(bodyStack);

            return CreateFrame(outerStack);
        }

        /// <summary>
        /// Both the frame style and the content style are set as dynamic resources, so they resolve
        /// when the frame enters the tree and update if the resources change.
        /// </summary>
        private static Frame CreateFrame(StackLayout content)
        {
            var frame = new Frame();
            frame.SetDynamicResource(VisualElement.StyleProperty, "G_Frame");
            content.SetDynamicResource(VisualElement.StyleProperty, "outerStackStyle");
            frame.Content = content;
            return frame;
        }

        private static StackLayout CreateHeader(string titleKey, StackOrientation orientation)
        {
            var header = new StackLayout { Orientation = orientation };
            header.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Gray1");
            header.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness");

            var title = CreateTranslatedLabel(titleKey);
            title.SetDynamicResource(Label.FontSizeProperty, "Font_Micro");
            header.Children.Add(title);

            return header;
        }

        /// <summary>
        /// The children are stacked in a fixed order: translated caption, a BoxView styled with
        /// G_Box, then the value view.
        /// </summary>
        private static StackLayout CreateField(string titleKey, View value)
        {
            var field = new StackLayout();
            field.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Label");
            field.Children.Add(CreateTranslatedLabel(titleKey));

            var box = new BoxView();
            box.SetDynamicResource(VisualElement.StyleProperty, "G_Box");
            field.Children.Add(box);

            field.Children.Add(value);
            return field;
        }

        /// <summary>
        /// The label text comes from a TExtension binding keyed by the given string.
        /// </summary>
        private static Label CreateTranslatedLabel(string key)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, ProvideBinding(new TExtension { Text = key }));
            return label;
        }

        private static Label CreateDetailLabel(PDExtension extension)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, ProvideBinding(extension));
            label.FontAttributes = FontAttributes.Bold;
            return label;
        }

        /// <summary>
        /// Two bindings work in turn here. The first sets the label's BindingContext to the value
        /// at the given path. The second binds Text to that context itself through textConverter,
        /// passing "EMPTY" as the converter parameter.
        /// </summary>
        private static Label CreateConvertedLabel(string path)
        {
            var label = new Label();
            label.SetBinding(BindableObject.BindingContextProperty, ProvideBinding(new PDExtension { Text = path }));
            label.SetBinding(Label.TextProperty, new Binding(".", converter: TextConverter, converterParameter: "EMPTY"));
            label.FontAttributes = FontAttributes.Bold;
            return label;
        }

        /// <summary>
        /// The converter is looked up in Application.Current.Resources on every access. The
        /// ResourceDictionary indexer throws KeyNotFoundException if no "textConverter" entry is
        /// registered.
        /// </summary>
        private static IValueConverter TextConverter =>
            (IValueConverter)Application.Current.Resources["textConverter"];

        /// <summary>
        /// ProvideValue is called with a null service provider, so this works only with extensions
        /// that build their binding without one.
        /// </summary>
        private static BindingBase ProvideBinding(IMarkupExtension<BindingBase> extension)
        {
            return extension.ProvideValue(null);
        }
    }
}
