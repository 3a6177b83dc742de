/*
 * Builds the home menu view in code. A RelativeLayout whose binding context is a new HomeVM holds
 * three children: a vehicle picker, a welcome card and a grid of four action buttons. The card's
 * size and position depend on the parent's height, and the action grid is placed relative to the
 * card. Texts bind through the translation and policy-detail markup extensions, and converters
 * come from the application resources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.ViewModels.UserControls.Menu;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Helper.Effects;
using MiteDex.Services;

namespace MiteDex.Views.UserControls.ContentViews.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : ContentView
    {
        /// <summary>
        /// Passed as the converter parameter of the ID-cards button's binding.
        /// </summary>
        private Picker picker;
        /// <summary>
        /// The action grid's Y position is computed from this grid's height. With a parent 800
        /// high, this grid is 240 high and sits at y = -120, and the action grid starts at 240 ×
        /// 0.65 = 156.
        /// </summary>
        private Grid labelStack;
        /// <summary>
        /// The divider's visibility binds to this label's Text.
        /// </summary>
        private Label note;

        public HomeView()
        {
            // Builds the compiled layout; named elements stay null until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// Children inherit the HomeVM binding context set on the root layout.
        /// </summary>
        private void InitializeComponent()
        {
            var relativeLayout = new RelativeLayout();
            relativeLayout.BindingContext = new HomeVM();

            picker = new Picker();
            picker.SetBinding(Picker.TitleProperty, Translation("L_Select_a_vehicle"));
            picker.SetBinding(Picker.ItemsSourceProperty, PolicyBinding("PolicyDetails.PolicyInstance.Vehicles"));
            picker.ItemDisplayBinding = new Binding("DisplayName");
            picker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedPickerItem", BindingMode.TwoWay));
            picker.Effects.Add(new PickerDoneButton());
            ((Layout<View>)relativeLayout).Children.Add(picker);

            labelStack = new Grid { BackgroundColor = Color.Transparent };
            RelativeLayout.SetWidthConstraint(labelStack, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(labelStack, Constraint.RelativeToParent(parent => parent.Height * 0.3));
            RelativeLayout.SetYConstraint(labelStack, Constraint.RelativeToParent(parent => parent.Height * -0.15));

            var welcomeFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(1),
                HasShadow = true
            };
            welcomeFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Gray2");
            welcomeFrame.SetDynamicResource(View.MarginProperty, "Horizontal_Thickness");

            var welcomeGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                },
                IsClippedToBounds = true
            };
            welcomeGrid.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness");
            welcomeGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Background");
            welcomeGrid.SetDynamicResource(Grid.RowSpacingProperty, "Spacing_Layout_Small");

            var welcomeLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(welcomeLabel, 0);
            var greeting = new Span();
            greeting.SetBinding(Span.TextProperty, Translation("L_Welcome"));
            var firstName = new Span();
            firstName.SetBinding(Span.TextProperty, PolicyBinding("PolicyDetails.PolicyHolder.FirstName"));
            var welcomeText = new FormattedString();
            welcomeText.Spans.Add(greeting);
            welcomeText.Spans.Add(new Span { Text = "," });
            welcomeText.Spans.Add(new Span { Text = " " });
            welcomeText.Spans.Add(firstName);
            welcomeLabel.FormattedText = welcomeText;
            welcomeGrid.Children.Add(welcomeLabel);

            var policyNumberStatus = new Misc.PolicyNumberStatusGrid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(policyNumberStatus, 1);
            policyNumberStatus.SetBinding(Misc.PolicyNumberStatusGrid.StatusProperty, PolicyBinding("PolicyDetails.PolicyInstance.PolicyStatus.Label"));
            policyNumberStatus.SetBinding(Misc.PolicyNumberStatusGrid.NumberProperty, PolicyBinding("PolicyDetails.PolicyInstance.InsuranceNumber"));
            policyNumberStatus.SetDynamicResource(Misc.PolicyNumberStatusGrid.LabelSizeProperty, "Font_Micro");
            policyNumberStatus.SetValue(Misc.PolicyNumberStatusGrid.AlignmentProperty, TextAlignment.Center);
            policyNumberStatus.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Horizontal_Thickness");
            welcomeGrid.Children.Add(policyNumberStatus);

            welcomeFrame.Content = welcomeGrid;
            labelStack.Children.Add(welcomeFrame);
            ((Layout<View>)relativeLayout).Children.Add(labelStack);

            var actionGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            actionGrid.SetDynamicResource(Grid.RowSpacingProperty, "Spacing_Label");
            actionGrid.SetDynamicResource(Grid.ColumnSpacingProperty, "Spacing_Label");
            RelativeLayout.SetWidthConstraint(actionGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(actionGrid, Constraint.RelativeToParent(parent => parent.Height * 0.8));
            RelativeLayout.SetYConstraint(actionGrid, Constraint.RelativeToView(labelStack, (parent, view) => view.Height * 0.65));

            var buttonStyle = new Style(typeof(Reusable.Button));
            buttonStyle.Setters.Add(DynamicSetter(VisualElement.BackgroundColorProperty, "M_Gray1"));
            buttonStyle.Setters.Add(DynamicSetter(Reusable.Button.LabelColorProperty, "M_Label"));
            buttonStyle.Setters.Add(DynamicSetter(Reusable.Button.IconColorProperty, "M_Theme_Icon"));
            buttonStyle.Setters.Add(new Setter { Property = Reusable.Button.OrientationProperty, Value = LayoutType.Vertical });
            buttonStyle.Setters.Add(DynamicSetter(Reusable.Button.FontSizeProperty, "Font_Medium"));
            buttonStyle.Setters.Add(DynamicSetter(Reusable.Button.IconSizeProperty, "Font_ExtraLarge"));
            actionGrid.Resources.Add(buttonStyle);

            var noteStack = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(noteStack, 0);
            Grid.SetColumnSpan(noteStack, 2);

            note = new Label { HorizontalTextAlignment = TextAlignment.Center };
            Grid.SetRow(note, 0);
            Grid.SetColumnSpan(note, 2);
            note.SetDynamicResource(Label.FontSizeProperty, "Font_Micro");
            note.SetBinding(Label.TextProperty, PolicyBinding("PolicyDetails.PolicyInstance.PolicyStatus.Label", FindConverter("textConverter"), "Next_Billing_Note"));
            note.SetDynamicResource(View.MarginProperty, "Bottom_Thickness_Small");
            noteStack.Children.Add(note);

            var noteDivider = new BoxView();
            noteDivider.SetDynamicResource(VisualElement.StyleProperty, "G_Box");
            noteDivider.SetDynamicResource(View.MarginProperty, "Bottom_Thickness");
            noteDivider.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: FindConverter("visibilityConverter"), converterParameter: "IsVisible", source: note));
            noteStack.Children.Add(noteDivider);
            actionGrid.Children.Add(noteStack);

            var myPolicyButton = CreateActionButton(1, 0, Icomoon.Home1, "L_My_Policy");
            myPolicyButton.SetValue(Reusable.Button.CommandParameterProperty, NavPages.PolicyCarouselPage);
            actionGrid.Children.Add(myPolicyButton);

            var paymentButton = CreateActionButton(1, 1, Icomoon.Dollar, "L_Make_Payment");
            paymentButton.SetValue(Reusable.Button.CommandParameterProperty, NavPages.PaymentPage);
            actionGrid.Children.Add(paymentButton);

            var idCardsButton = CreateActionButton(2, 0, Icomoon.IDCard, "L_Id_Cards");
            idCardsButton.SetBinding(Reusable.Button.CommandParameterProperty, PolicyBinding("PolicyDetails.PolicyInstance.PolicyType.Label", FindConverter("objectConverter"), picker));
            actionGrid.Children.Add(idCardsButton);

            var claimButton = CreateActionButton(2, 1, Icomoon.DocumentEdit, "L_Report_Claim");
            claimButton.SetValue(Reusable.Button.CommandParameterProperty, NavPages.NewClaimPage);
            actionGrid.Children.Add(claimButton);

            ((Layout<View>)relativeLayout).Children.Add(actionGrid);
            Content = relativeLayout;
        }

        /// <summary>
        /// Row 0 of the action grid holds the billing note, so buttons go in rows 1 and 2.
        /// </summary>
        private static Reusable.Button CreateActionButton(int row, int column, string icon, string labelKey)
        {
            // Colors, sizes and orientation come from the implicit Reusable.Button style in the
            // action grid's resources, so only per-button values are set here.
            var button = new Reusable.Button();
            Grid.SetRow(button, row);
            Grid.SetColumn(button, column);
            button.SetValue(Reusable.Button.IconProperty, icon);
            button.SetBinding(Reusable.Button.LabelProperty, Translation(labelKey));
            button.SetDynamicResource(Reusable.Button.ButtonPaddingProperty, "Thickness");
            return button;
        }

        private static BindingBase Translation(string key)
        {
            // ProvideValue gets a null service provider, so the extension must build its binding
            // without one.
            return new TExtension { Text = key }.ProvideValue(null);
        }

        private static BindingBase PolicyBinding(string path, IValueConverter converter = null, object converterParameter = null)
        {
            var extension = new PDExtension { Text = path };
            // The parameter is applied only together with a converter, so a parameter passed
            // without a converter is ignored.
            if (converter != null)
            {
                extension.Converter = converter;
                extension.ConverterParameter = converterParameter;
            }
            return extension.ProvideValue(null);
        }

        private static IValueConverter FindConverter(string key)
        {
            // Throws if the key is missing from the application resources, or if the resource is
            // not an IValueConverter.
            return (IValueConverter)Application.Current.Resources[key];
        }

        private static Setter DynamicSetter(BindableProperty property, string key)
        {
            // A DynamicResource value keeps the style setter following later changes to the
            // resource, such as a theme switch.
            return new Setter { Property = property, Value = new Xamarin.Forms.Internals.DynamicResource(key) };
        }
    }
}
