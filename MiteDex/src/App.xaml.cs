/*
 * Builds the app's resources in code: color, converter, measurement, style and theme dictionaries
 * are merged into one root, and styles and templates look values up by dynamic resource key.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace MiteDex
{
    public partial class App : Application
    {
        private void InitializeComponent()
        {
            var darkGreen = new Color(0.29019609093666077, 0.5254902243614197, 0.15294118225574493, 1d);
            var lightGreen = new Color(0.47058823704719543, 0.7882353067398071, 0.27843138575553894, 1d);
            var darkYellow = new Color(1d, 0.8509804010391235, 0.3686274588108063, 1d);
            var lightYellow = new Color(1d, 0.9686274528503418, 0.8705882430076599, 1d);
            var orange = new Color(0.9921568632125854, 0.5176470875740051, 0.003921568859368563, 1d);
            var primaryRed = new Color(0.5215686559677124, 0.10588235408067703, 0.10588235408067703, 1d);
            var highlightRed = new Color(0.6352941393852234, 0d, 0d, 1d);
            var blue = new Color(0d, 0.4627451002597809, 0.658823549747467, 1d);
            var header = new Color(0.250980406999588, 0.250980406999588, 0.250980406999588, 1d);
            var darkGray = new Color(0.5921568870544434, 0.5921568870544434, 0.5921568870544434, 1d);
            var mediumGray = new Color(0.7921568751335144, 0.7921568751335144, 0.7921568751335144, 1d);
            var lightGray = new Color(0.8784313797950745, 0.8784313797950745, 0.8784313797950745, 1d);
            var lightGray1 = new Color(0.2235294133424759, 0.2235294133424759, 0.2235294133424759, 1d);
            var veryLightGray = new Color(0.9686274528503418, 0.9686274528503418, 0.9686274528503418, 1d);

            var colorsDictionary = new ResourceDictionary();
            var convertersDictionary = new ResourceDictionary();
            var measurementsDictionary = new ResourceDictionary();
            var stylesDictionary = new ResourceDictionary();
            var themeDictionary = new ResourceDictionary();
            var rootDictionary = new ResourceDictionary();

            rootResources = rootDictionary;
            colors = colorsDictionary;
            converters = convertersDictionary;
            measurements = measurementsDictionary;
            styles = stylesDictionary;
            theme = themeDictionary;
            Resources = rootDictionary;

            colorsDictionary.Add("G_DarkGreen", darkGreen);
            colorsDictionary.Add("G_LightGreen", lightGreen);
            colorsDictionary.Add("G_DarkYellow", darkYellow);
            colorsDictionary.Add("G_LightYellow", lightYellow);
            colorsDictionary.Add("G_Orange", orange);
            colorsDictionary.Add("G_Falcon_PrimaryRed", primaryRed);
            colorsDictionary.Add("G_Falcon_HighlightRed", highlightRed);
            colorsDictionary.Add("G_Blue", blue);
            colorsDictionary.Add("G_Header", header);
            colorsDictionary.Add("G_DarkGray", darkGray);
            colorsDictionary.Add("G_MediumGray", mediumGray);
            colorsDictionary.Add("G_LightGray", lightGray);
            colorsDictionary.Add("G_LightGray1", lightGray1);
            colorsDictionary.Add("G_VeryLightGray", veryLightGray);
            rootDictionary.MergedDictionaries.Add(colorsDictionary);

            convertersDictionary.Add("fontSizeConverter", new MiteDex.Helper.Converters.FontConverter());
            convertersDictionary.Add("colorConverter", new MiteDex.Helper.Converters.ColorConverter());
            convertersDictionary.Add("orientationConverter", new MiteDex.Helper.Converters.OrientationConverter());
            convertersDictionary.Add("visibilityConverter", new MiteDex.Helper.Converters.VisibilityConverter());
            convertersDictionary.Add("textConverter", new MiteDex.Helper.Converters.TextConverter());
            convertersDictionary.Add("imageConverter", new MiteDex.Helper.Converters.ImageConverter());
            convertersDictionary.Add("eventArgsConverter", new MiteDex.Helper.Converters.EventArgsConverter());
            convertersDictionary.Add("viewConverter", new MiteDex.Helper.Converters.ViewConverter());
            convertersDictionary.Add("sizeConverter", new MiteDex.Helper.Converters.SizeConverter());
            convertersDictionary.Add("objectConverter", new MiteDex.Helper.Converters.ObjectConverter());
            convertersDictionary.Add("multiConverter", new MiteDex.Helper.Converters.MultiConverter());
            rootDictionary.MergedDictionaries.Add(convertersDictionary);

            measurementsDictionary.Add("CornerRadius", 7);
            measurementsDictionary.Add("Spacing_Label", 7d);
            measurementsDictionary.Add("Spacing_Layout", 30d);
            measurementsDictionary.Add("Spacing_Layout_Small", 15d);
            measurementsDictionary.Add("Spacing_Layout_VerySmall", 10d);
            measurementsDictionary.Add("Font_Micro", 10d);
            measurementsDictionary.Add("Font_Small", 13d);
            measurementsDictionary.Add("Font_Medium", 15d);
            measurementsDictionary.Add("Font_Large", 20d);
            measurementsDictionary.Add("Font_ExtraLarge", 25d);
            measurementsDictionary.Add("Font_XExtraLarge", 50d);
            measurementsDictionary.Add("Thickness", new Thickness(10d));
            measurementsDictionary.Add("Thickness_Medium", new Thickness(7d));
            measurementsDictionary.Add("Thickness_Small", new Thickness(5d));
            measurementsDictionary.Add("Thickness_VerySmall", new Thickness(2d));
            measurementsDictionary.Add("Thickness_Cell", new Thickness(10d, 15d, 10d, 15d));
            measurementsDictionary.Add("Thickness_Title_Droid", new Thickness(0d, 0d, 20d, 0d));
            measurementsDictionary.Add("Thickness_Title_Droid_ToolBarItem", new Thickness(20d, 0d, 0d, 0d));
            measurementsDictionary.Add("Thickness_Title_iOS", new Thickness(0d, 10d, 0d, 0d));
            measurementsDictionary.Add("Thickness_Title_iOS_ToolBarItem", new Thickness(40d, 10d, 0d, 0d));
            measurementsDictionary.Add("Top_Thickness", new Thickness(0d, 10d, 0d, 0d));
            measurementsDictionary.Add("Top_Thickness_Medium", new Thickness(0d, 7d, 0d, 0d));
            measurementsDictionary.Add("Top_Thickness_Small", new Thickness(0d, 5d, 0d, 0d));
            measurementsDictionary.Add("Top_Thickness_VerySmall", new Thickness(0d, 2d, 0d, 0d));
            measurementsDictionary.Add("Top_Thickness_Cell", new Thickness(0d, 20d, 0d, 0d));
            measurementsDictionary.Add("Bottom_Thickness", new Thickness(0d, 0d, 0d, 10d));
            measurementsDictionary.Add("Bottom_Thickness_Medium", new Thickness(0d, 0d, 0d, 7d));
            measurementsDictionary.Add("Bottom_Thickness_Small", new Thickness(0d, 0d, 0d, 5d));
            measurementsDictionary.Add("Bottom_Thickness_VerySmall", new Thickness(0d, 0d, 0d, 2d));
            measurementsDictionary.Add("Left_Thickness", new Thickness(10d, 0d, 0d, 0d));
            measurementsDictionary.Add("Left_Thickness_Medium", new Thickness(7d, 0d, 0d, 0d));
            measurementsDictionary.Add("Left_Thickness_Small", new Thickness(5d, 0d, 0d, 0d));
            measurementsDictionary.Add("Left_Thickness_VerySmall", new Thickness(2d, 0d, 0d, 0d));
            measurementsDictionary.Add("Right_Thickness", new Thickness(0d, 0d, 10d, 0d));
            measurementsDictionary.Add("Right_Thickness_Medium", new Thickness(0d, 0d, 7d, 0d));
            measurementsDictionary.Add("Right_Thickness_Small", new Thickness(0d, 0d, 5d, 0d));
            measurementsDictionary.Add("Right_Thickness_VerySmall", new Thickness(0d, 0d, 2d, 0d));
            measurementsDictionary.Add("Vertical_Thickness", new Thickness(0d, 10d, 0d, 10d));
            measurementsDictionary.Add("Vertical_Thickness_Medium", new Thickness(0d, 7d, 0d, 7d));
            measurementsDictionary.Add("Vertical_Thickness_Small", new Thickness(0d, 5d, 0d, 5d));
            measurementsDictionary.Add("Vertical_Thickness_VerySmall", new Thickness(0d, 2d, 0d, 2d));
            measurementsDictionary.Add("Vertical_Thickness_Cell", new Thickness(0d, 15d, 0d, 15d));
            measurementsDictionary.Add("Horizontal_Thickness", new Thickness(10d, 0d, 10d, 0d));
            measurementsDictionary.Add("Horizontal_Thickness_Medium", new Thickness(7d, 0d, 7d, 0d));
            measurementsDictionary.Add("Horizontal_Thickness_Small", new Thickness(5d, 0d, 5d, 0d));
            measurementsDictionary.Add("Horizontal_Thickness_VerySmall", new Thickness(2d, 0d, 2d, 0d));
            measurementsDictionary.Add("Horizontal_Thickness_Cell", new Thickness(15d, 0d, 15d, 0d));
            measurementsDictionary.Add("Top_Horizontal_Thickness", new Thickness(10d, 10d, 10d, 0d));
            measurementsDictionary.Add("Top_Horizontal_Thickness_Medium", new Thickness(7d, 7d, 7d, 0d));
            measurementsDictionary.Add("Top_Horizontal_Thickness_Small", new Thickness(5d, 5d, 5d, 0d));
            measurementsDictionary.Add("Bottom_Horizontal_Thickness", new Thickness(10d, 0d, 10d, 10d));
            measurementsDictionary.Add("Image_Size", 70d);
            rootDictionary.MergedDictionaries.Add(measurementsDictionary);

            var pageStyle = new Style(typeof(ContentPage)) { ApplyToDerivedTypes = true };
            pageStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("M_Background") });
            stylesDictionary.Add(pageStyle);

            var navigationStyle = new Style(typeof(NavigationPage)) { ApplyToDerivedTypes = true };
            navigationStyle.Setters.Add(new Setter { Property = NavigationPage.BarBackgroundColorProperty, Value = new DynamicResource("G_Theme_Color") });
            navigationStyle.Setters.Add(new Setter { Property = NavigationPage.BarTextColorProperty, Value = Color.White });
            stylesDictionary.Add(navigationStyle);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Font_Small") });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("M_Label") });
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap });
            stylesDictionary.Add(labelStyle);

            var iconLabelStyle = new Style(typeof(Label));
            iconLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("M_Theme_Icon") });
            iconLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Font_Medium") });
            iconLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "Icomoon" });
            stylesDictionary.Add("G_IconLabel", iconLabelStyle);

            var titleLabelStyle = new Style(typeof(Label));
            titleLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Font_Medium") });
            titleLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand });
            stylesDictionary.Add("G_List_Stack_Title_Label", titleLabelStyle);

            var valueLabelStyle = new Style(typeof(Label)) { BasedOn = titleLabelStyle };
            valueLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand });
            valueLabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            stylesDictionary.Add("G_List_Stack_Value_Label", valueLabelStyle);

            var entryStyle = new Style(typeof(Entry));
            var focusedTrigger = new EventTrigger { Event = "Focused" };
            focusedTrigger.Actions.Add(new MiteDex.Helper.TriggerActions.ScaleAction
            {
                Scale = new OnIdiom<double> { Phone = 1.02, Tablet = 1.005 },
                Easing = Easing.SpringOut,
                Parameter = "EntryAnimation"
            });
            entryStyle.Triggers.Add(focusedTrigger);
            var unfocusedTrigger = new EventTrigger { Event = "Unfocused" };
            unfocusedTrigger.Actions.Add(new MiteDex.Helper.TriggerActions.ScaleAction
            {
                Scale = 1d,
                Easing = Easing.Linear,
                Parameter = "EntryAnimation"
            });
            entryStyle.Triggers.Add(unfocusedTrigger);
            entryStyle.Setters.Add(new Setter { Property = Xamarin.Forms.PlatformConfiguration.iOSSpecific.VisualElement.IsLegacyColorModeEnabledProperty, Value = false });
            entryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = new DynamicResource("M_Gray3") });
            entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("M_Label") });
            entryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            entryStyle.Setters.Add(new Setter { Property = Entry.ClearButtonVisibilityProperty, Value = ClearButtonVisibility.WhileEditing });
            entryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = new DynamicResource("Font_Medium") });
            entryStyle.Setters.Add(new Setter { Property = Entry.ReturnTypeProperty, Value = ReturnType.Next });
            stylesDictionary.Add(entryStyle);

            var pickerStyle = new Style(typeof(Picker));
            pickerStyle.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            pickerStyle.Setters.Add(new Setter { Property = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Picker.UpdateModeProperty, Value = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode.WhenFinished });
            stylesDictionary.Add(pickerStyle);

            var editorStyle = new Style(typeof(Editor));
            editorStyle.Setters.Add(new Setter { Property = Editor.PlaceholderColorProperty, Value = new DynamicResource("M_Gray3") });
            editorStyle.Setters.Add(new Setter { Property = Editor.TextColorProperty, Value = new DynamicResource("M_Label") });
            editorStyle.Setters.Add(new Setter { Property = Editor.AutoSizeProperty, Value = EditorAutoSizeOption.TextChanges });
            editorStyle.Setters.Add(new Setter { Property = Editor.FontSizeProperty, Value = new DynamicResource("Font_Small") });
            stylesDictionary.Add(editorStyle);

            var submitButtonStyle = new Style(typeof(Button));
            submitButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Color.Transparent });
            submitButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("G_DarkGreen") });
            var submitTextSetter = new Setter { Property = Button.TextProperty };
            submitTextSetter.Value = ((IMarkupExtension<BindingBase>)new MiteDex.Helper.MarkupExtensions.TExtension { Text = "L_Submit" })
                .ProvideValue(CreateServiceProvider(typeof(Setter).GetRuntimeProperty("Value"), submitTextSetter, submitButtonStyle, stylesDictionary, rootDictionary, this));
            submitButtonStyle.Setters.Add(submitTextSetter);
            submitButtonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new DynamicResource("Thickness_Small") });
            submitButtonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 5 });
            submitButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
            submitButtonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = new DynamicResource("Font_Small") });
            submitButtonStyle.Setters.Add(new Setter { Property = Button.CommandProperty, Value = new Binding("Action") });
            submitButtonStyle.Setters.Add(new Setter { Property = Button.CommandParameterProperty, Value = "SUBMIT" });
            stylesDictionary.Add("G_SubmitButton", submitButtonStyle);

            var cancelButtonStyle = new Style(typeof(Button)) { BasedOn = submitButtonStyle };
            cancelButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = orange });
            cancelButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            var cancelTextSetter = new Setter { Property = Button.TextProperty };
            cancelTextSetter.Value = ((IMarkupExtension<BindingBase>)new MiteDex.Helper.MarkupExtensions.TExtension { Text = "L_Cancel" })
                .ProvideValue(CreateServiceProvider(typeof(Setter).GetRuntimeProperty("Value"), cancelTextSetter, cancelButtonStyle, stylesDictionary, rootDictionary, this));
            cancelButtonStyle.Setters.Add(cancelTextSetter);
            cancelButtonStyle.Setters.Add(new Setter { Property = Button.CommandParameterProperty, Value = "CANCEL" });
            stylesDictionary.Add("G_CancelButton", cancelButtonStyle);

            var listStackStyle = new Style(typeof(StackLayout));
            listStackStyle.Setters.Add(new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal });
            listStackStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("M_Background") });
            listStackStyle.Setters.Add(new Setter { Property = StackLayout.SpacingProperty, Value = new DynamicResource("Spacing_Label") });
            listStackStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
            listStackStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start });
            listStackStyle.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new DynamicResource("Thickness") });
            stylesDictionary.Add("G_List_Stack", listStackStyle);

            var gridStyle = new Style(typeof(Grid));
            gridStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("M_Background") });
            gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = new DynamicResource("Spacing_Label") });
            gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            gridStyle.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new DynamicResource("Thickness") });
            gridStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            gridStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            stylesDictionary.Add("G_Grid", gridStyle);

            var listViewStyle = new Style(typeof(ListView));
            listViewStyle.Setters.Add(new Setter { Property = ListView.VerticalScrollBarVisibilityProperty, Value = ScrollBarVisibility.Never });
            listViewStyle.Setters.Add(new Setter { Property = ListView.HasUnevenRowsProperty, Value = true });
            listViewStyle.Setters.Add(new Setter { Property = ListView.SelectionModeProperty, Value = ListViewSelectionMode.None });
            listViewStyle.Setters.Add(new Setter { Property = ListView.SeparatorColorProperty, Value = new DynamicResource("M_Label") });
            listViewStyle.Setters.Add(new Setter { Property = ListView.FooterProperty, Value = "" });
            listViewStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            stylesDictionary.Add(listViewStyle);

            var collectionViewStyle = new Style(typeof(CollectionView));
            collectionViewStyle.Setters.Add(new Setter { Property = ItemsView.VerticalScrollBarVisibilityProperty, Value = ScrollBarVisibility.Never });
            collectionViewStyle.Setters.Add(new Setter { Property = SelectableItemsView.SelectionModeProperty, Value = SelectionMode.Single });
            stylesDictionary.Add(collectionViewStyle);

            var frameStyle = new Style(typeof(Frame));
            frameStyle.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = new DynamicResource("M_Gray1") });
            frameStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("M_Gray1") });
            frameStyle.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = new OnPlatform<bool> { Android = true, iOS = false } });
            frameStyle.Setters.Add(new Setter { Property = Layout.IsClippedToBoundsProperty, Value = true });
            frameStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(1d) });
            var phonePadding = new OnPlatform<Thickness> { iOS = new Thickness(0d, 0d, 0d, 4d), Android = new Thickness(0.5, 0.5, 0.5, 3d) };
            var tabletPadding = new OnPlatform<Thickness> { iOS = new Thickness(0d, 0d, 0d, 6d), Android = new Thickness(1d, 1d, 1d, 5d) };
            frameStyle.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new OnIdiom<Thickness> { Phone = phonePadding, Tablet = tabletPadding } });
            var phoneCornerRadius = new OnPlatform<float> { iOS = 5f, Android = 4f };
            var tabletCornerRadius = new OnPlatform<float> { iOS = 7f, Android = 6f };
            frameStyle.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = new OnIdiom<float> { Phone = phoneCornerRadius, Tablet = tabletCornerRadius } });
            stylesDictionary.Add("G_Frame", frameStyle);

            var customEditorStyle = new Style(typeof(Frame));
            var customEditorBorderSetter = new Setter { Property = Frame.BorderColorProperty };
            var borderColorOnPlatform = new OnPlatformExtension { Android = "Transparent" };
            var borderColorAppTheme = new AppThemeBindingExtension { Dark = "#393939", Light = "#E0E0E0" };
            borderColorOnPlatform.iOS = ((IMarkupExtension<BindingBase>)borderColorAppTheme)
                .ProvideValue(CreateServiceProvider(typeof(OnPlatformExtension).GetRuntimeProperty("iOS"), borderColorOnPlatform, customEditorBorderSetter, customEditorStyle, stylesDictionary, rootDictionary, this));
            customEditorBorderSetter.Value = ((IMarkupExtension)borderColorOnPlatform)
                .ProvideValue(CreateServiceProvider(typeof(Setter).GetRuntimeProperty("Value"), customEditorBorderSetter, customEditorStyle, stylesDictionary, rootDictionary, this));
            customEditorStyle.Setters.Add(customEditorBorderSetter);
            stylesDictionary.Add("G_CustomEditor", customEditorStyle);

            var boxStyle = new Style(typeof(BoxView));
            boxStyle.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = new DynamicResource("M_Gray3") });
            boxStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = new OnPlatform<double> { Android = 0.9, iOS = 0.5 } });
            boxStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = new OnPlatform<double> { Android = 0.9, iOS = 0.5 } });
            boxStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
            boxStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start });
            stylesDictionary.Add("G_Box", boxStyle);

            var verticalBoxStyle = new Style(typeof(BoxView));
            verticalBoxStyle.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = new DynamicResource("M_Gray3") });
            verticalBoxStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = new OnPlatform<double> { Android = 0.9, iOS = 0.5 } });
            verticalBoxStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = new OnPlatform<double> { Android = 0.9, iOS = 0.5 } });
            verticalBoxStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
            verticalBoxStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
            stylesDictionary.Add("G_Box_Vertical", verticalBoxStyle);

            var activityIndicator = new ControlTemplate();
            var activityIndicatorLoader = new ActivityIndicatorTemplateLoader();
            activityIndicatorLoader.parentValues = new object[] { activityIndicator, stylesDictionary, rootDictionary, this };
            activityIndicatorLoader.root = this;
            ((IDataTemplate)activityIndicator).LoadTemplate = new Func<object>(activityIndicatorLoader.LoadDataTemplate);
            stylesDictionary.Add("activityIndicator", activityIndicator);

            var framedContainer = new ControlTemplate();
            var framedContainerLoader = new FramedContainerTemplateLoader();
            framedContainerLoader.parentValues = new object[] { framedContainer, stylesDictionary, rootDictionary, this };
            framedContainerLoader.root = this;
            ((IDataTemplate)framedContainer).LoadTemplate = new Func<object>(framedContainerLoader.LoadDataTemplate);
            stylesDictionary.Add("FramedContainer", framedContainer);

            rootDictionary.MergedDictionaries.Add(stylesDictionary);
            rootDictionary.MergedDictionaries.Add(themeDictionary);
            Resources = rootDictionary;
        }

        /// <summary>
        /// Lets a markup extension used outside XAML see the target property and its owning
        /// objects, innermost first, through IProvideValueTarget.
        /// </summary>
        private static IServiceProvider CreateServiceProvider(object targetProperty, params object[] objectAndParents)
        {
            var serviceProvider = new XamlServiceProvider();
            var valueTargetProvider = new SimpleValueTargetProvider(objectAndParents, targetProperty, new NameScope());
            serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
            serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
            return serviceProvider;
        }
    }
}
