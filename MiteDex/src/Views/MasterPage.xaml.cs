/*
 * Builds the app's main shell page in code: a menu layer behind a shadowed content card, whose
 * opacity, corner radius and slide animation follow MenuVM.IsOpened, and whose body view comes
 * from CurrentSelectedMenu through a converter. The constructor runs InitializeComponent, then
 * installs a fresh MasterVM and hands it the page's navigation. Each appearance removes the
 * detail, list and collection page kinds from PageFactory. Resources are looked up page-first.
 */
using static MiteDex.Helper.Tools;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.ViewModels;
using MiteDex.Enums;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Views.UserControls.ContentViews.Menu;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using Xamarin.Forms.Internals;
using TA = MiteDex.Helper.TriggerActions;

namespace MiteDex.Views
{
    /// <summary>
    /// Master to control the app
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : ContentPage
    {
        public bool refresh = false;
        public MasterVM VM;
        /// <summary>
        /// Set to this in InitializeComponent and used as the source of the title bindings, so
        /// their "BindingContext." paths follow the view model that the constructor swaps in
        /// afterwards.
        /// </summary>
        private MasterPage master;
        private Logo logo;
        private ContentView mainContent;

        #region Properties

        public MasterPage()
        {
            InitializeComponent();

            // Replaces the view model set inside InitializeComponent, so bindings resolve against
            // this second instance.
            BindingContext = new ViewModels.MasterVM();
            // The cast only works if the XAML assigns a MasterVM as BindingContext, so
            // InitializeComponent must run first; otherwise VM is null and the next line throws.
            VM = (MasterVM)BindingContext;
            // Must run after the view model is replaced, so the instance the bindings use is the
            // one holding Navigation.
            VM.CurrentContentPageNavigation = Navigation;
        }
        protected override void OnAppearing()
        {
            // Runs on every appearance, so stacked detail, list and collection pages are cleared
            // whenever this page shows again.
            PageFactory.Remove(NavPages.DetailPage, NavPages.ListPage, NavPages.OtherDetailPage, NavPages.OtherListPage, NavPages.CollectionPage);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the hardware back button does nothing
            // here.
            return true; //disable back button
        }
        #endregion

        /// <summary>
        /// Page resources win over application resources with the same key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;

            // The dictionary indexer throws KeyNotFoundException when the application resources
            // lack the key.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Adds the views through the layout's plain child list, which keeps the constraints set
        /// on them beforehand (RelativeLayout's own Add overloads overwrite them).
        /// </summary>
        private static RelativeLayout AddChildren(RelativeLayout layout, params View[] views)
        {
            foreach (var view in views)
                ((Layout<View>)layout).Children.Add(view);
            return layout;
        }

        /// <summary>
        /// Builds the whole page in code: a gray root with the menu behind a card, and a tap
        /// overlay that is visible only while MenuVM.IsOpened, so any tap on the card closes the
        /// menu.
        /// </summary>
        private void InitializeComponent()
        {
            master = this;
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new ViewModels.MasterVM();

            SetBinding(TitleProperty, new MultiBinding
            {
                Converter = (IMultiValueConverter)FindStaticResource("multiConverter"),
                ConverterParameter = "MasterPage_Title_Back",
                Bindings =
                {
                    new Binding("BindingContext.CurrentSelectedMenu", source: master),
                    new Binding("BindingContext.Title", source: master),
                    new Binding("[L_es]", source: Translator.Instance)
                }
            });

            // Styles
            var expandGridStyle = new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = RelativeLayout.WidthConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Width) }
                },
                Triggers =
                {
                    new DataTrigger(typeof(Grid))
                    {
                        Binding = new Binding("ExpandTimeline"),
                        Value = "True",
                        Setters =
                        {
                            new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height * 0.29) }
                        }
                    },
                    new DataTrigger(typeof(Grid))
                    {
                        Binding = new Binding("ExpandTimeline"),
                        Value = "False",
                        Setters =
                        {
                            new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height * 0.11) }
                        }
                    }
                }
            };
            Resources.Add("Ex_Grid", expandGridStyle);

            var expandContentViewStyle = new Style(typeof(ContentView))
            {
                Setters =
                {
                    new Setter { Property = RelativeLayout.WidthConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Width) }
                },
                Triggers =
                {
                    new DataTrigger(typeof(ContentView))
                    {
                        Binding = new Binding("ExpandTimeline"),
                        Value = "True",
                        Setters =
                        {
                            new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height * 0.73) },
                            new Setter { Property = RelativeLayout.YConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height * 0.269) }
                        }
                    },
                    new DataTrigger(typeof(ContentView))
                    {
                        Binding = new Binding("ExpandTimeline"),
                        Value = "False",
                        Setters =
                        {
                            new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height * 0.93) },
                            new Setter { Property = RelativeLayout.YConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height * 0.069) }
                        }
                    }
                }
            };
            Resources.Add("Ex_ContentView", expandContentViewStyle);

            var visibilityConverter = (IValueConverter)FindStaticResource("visibilityConverter");

            // Menu behind the content
            logo = new Logo();
            RelativeLayout.SetWidthConstraint(logo, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(logo, Constraint.RelativeToParent(parent => parent.Height * 0.2));

            var menuView = new MenuView { VerticalOptions = LayoutOptions.FillAndExpand };
            RelativeLayout.SetWidthConstraint(menuView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(menuView, Constraint.RelativeToParent(parent => parent.Height * 0.8));
            RelativeLayout.SetYConstraint(menuView, Constraint.RelativeToView(logo, (parent, view) => view.Height));

            var menuLayout = AddChildren(new RelativeLayout(), logo, menuView);
            AbsoluteLayout.SetLayoutBounds(menuLayout, new Rectangle(0.5, 0.55, 1, 0.9));
            AbsoluteLayout.SetLayoutFlags(menuLayout, AbsoluteLayoutFlags.All);

            // Timeline image
            var timelineImage = new Image
            {
                Source = (ImageSource)new ImageResourceExtension { Source = "timeline.jpg" }.ProvideValue(null),
                Aspect = Aspect.AspectFill,
                Opacity = 0.8,
                AutomationId = "timeline"
            };
            var timelineGrid = new Grid { Children = { timelineImage } };
            timelineGrid.SetDynamicResource(VisualElement.StyleProperty, "Ex_Grid");

            // Main content
            mainContent = new ContentView { Style = expandContentViewStyle };
            mainContent.SetBinding(ContentView.ContentProperty, new Binding("CurrentSelectedMenu", converter: (IValueConverter)FindStaticResource("viewConverter"), converterParameter: "MENU"));
            mainContent.SetBinding(VisualElement.IsEnabledProperty, new Binding("MenuVM.IsOpened", converter: visibilityConverter, converterParameter: "INVERT"));

            var contentLayout = AddChildren(new RelativeLayout(), mainContent);
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0.5, 0.5, 0.9, 0.9));
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);

            // Header with menu button and title
            var menuButton = new Label
            {
                AutomationId = "menuButton",
                Text = Helper.Icomoon.Menu,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = (Style)FindStaticResource("G_IconLabel"),
                TextColor = Color.White
            };
            menuButton.SetDynamicResource(Label.PaddingProperty, "Thickness_Medium");
            menuButton.SetDynamicResource(Label.FontSizeProperty, "Font_Large");
            menuButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("MenuVM.IsOpened", converter: visibilityConverter, converterParameter: "INVERT"));

            var menuButtonTap = new TapGestureRecognizer { CommandParameter = ContentViews.NULL };
            menuButtonTap.SetBinding(TapGestureRecognizer.CommandProperty, "MenuVM.Action");
            menuButton.GestureRecognizers.Add(menuButtonTap);

            var titleLabel = new Label
            {
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            titleLabel.SetDynamicResource(Label.FontSizeProperty, "Font_Medium");
            titleLabel.SetBinding(Label.TextProperty, new MultiBinding
            {
                Converter = (IMultiValueConverter)FindStaticResource("multiConverter"),
                ConverterParameter = "MasterPage_Title",
                Bindings =
                {
                    new Binding("BindingContext.CurrentSelectedMenu", source: master),
                    new Binding("[L_es]", source: Translator.Instance)
                }
            });

            var headerGrid = new Grid
            {
                Padding = new ThicknessExtension
                {
                    Constraint = new DynamicResource("Thickness_Medium"),
                    Parameter = "MASTERPAGE_MENU"
                }.ProvideValue(null),
                Children = { menuButton, titleLabel }
            };
            RelativeLayout.SetWidthConstraint(headerGrid, Constraint.RelativeToParent(parent => parent.Width));

            var headerLayout = AddChildren(new RelativeLayout(), headerGrid);
            AbsoluteLayout.SetLayoutBounds(headerLayout, new Rectangle(0.5, 0, 0.9, 0.1));
            AbsoluteLayout.SetLayoutFlags(headerLayout, AbsoluteLayoutFlags.All);

            var pageLayout = new AbsoluteLayout { Children = { contentLayout, headerLayout } };
            RelativeLayout.SetWidthConstraint(pageLayout, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(pageLayout, Constraint.RelativeToParent(parent => parent.Height));

            // Overlay that closes the menu when tapped
            var menuOverlay = new StackLayout { BackgroundColor = Color.Transparent };
            menuOverlay.SetBinding(VisualElement.IsVisibleProperty, "MenuVM.IsOpened");
            RelativeLayout.SetHeightConstraint(menuOverlay, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(menuOverlay, Constraint.RelativeToParent(parent => parent.Width));

            var overlayTap = new TapGestureRecognizer { CommandParameter = "LayoutTapped" };
            overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, "MenuVM.Action");
            menuOverlay.GestureRecognizers.Add(overlayTap);

            var frameLayout = new RelativeLayout
            {
                IsClippedToBounds = true
            };
            AddChildren(frameLayout, timelineGrid, pageLayout, menuOverlay);
            frameLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Background");

            // Card holding the content
            var contentFrame = new Frame
            {
                HasShadow = true,
                Padding = new Thickness(0),
                Content = frameLayout
            };
            contentFrame.SetBinding(VisualElement.OpacityProperty, new Binding("MenuVM.IsOpened", converter: visibilityConverter, converterParameter: "MasterPageOpacity"));
            AbsoluteLayout.SetLayoutBounds(contentFrame, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentFrame, AbsoluteLayoutFlags.All);

            var openedTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("MenuVM.IsOpened"),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Frame.CornerRadiusProperty, Value = new DynamicResource("CornerRadius") }
                }
            };
            openedTrigger.EnterActions.Add(new TA.Animation { Flag = true });
            contentFrame.Triggers.Add(openedTrigger);

            var closedTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("MenuVM.IsOpened"),
                Value = "False"
            };
            closedTrigger.EnterActions.Add(new TA.Animation { Flag = false });
            contentFrame.Triggers.Add(closedTrigger);

            var rootLayout = new AbsoluteLayout { Children = { menuLayout, contentFrame } };
            rootLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_MenuGray");

            var rootView = new ContentView { Content = rootLayout };
            rootView.SetDynamicResource(TemplatedView.ControlTemplateProperty, "activityIndicator");

            Content = rootView;
        }
    }
}
