/*
 * Builds, in code, the row template for the claims list: each row is a view cell with a delete
 * context action and two alternative layouts, one showing an icon and name and one showing a
 * photo. The page's title decides which layout shows, through a visibility converter looked up
 * first in the page's resources and then in the application's resources. Styling comes from
 * dynamic resources, so rows follow resource changes at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.ViewModels.TabClaims;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;

namespace MiteDex.Views.TabClaims
{
    /// <summary>
    /// Page that represents a list of claims.
    /// </summary>
    
    public partial class ListPage : ContentPage
    {
        /// <summary>
        /// Builds the cell for a single item, showing either the icon and name or the photo.
        /// </summary>
        private object LoadDataTemplate()
        {
            object converter;
            // Page-level resources take priority; application resources are consulted only when
            // the page has no entry under this key.
            if (!Resources.TryGetValue("visibilityConverter", out converter))
            {
                Application.Current.Resources.TryGetValue("visibilityConverter", out converter);
            }
            // The as cast leaves visibilityConverter null if neither dictionary has the key or the
            // entry is not an IValueConverter.
            var visibilityConverter = converter as IValueConverter;

            var viewCell = new ViewCell();

            var deleteItem = new MenuItem();
            // The source is the page, so the command is read from the page's binding context
            // rather than from the row's item.
            deleteItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.ContextDeleteAction", source: this));
            deleteItem.SetBinding(MenuItem.TextProperty, new TExtension { Text = "L_Delete" }.ProvideValue(null));
            deleteItem.IsDestructive = true;
            // Binding to "." hands the row's own item to the delete command as its parameter.
            deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            viewCell.ContextActions.Add(deleteItem);

            var cellLayout = new StackLayout { Spacing = 0 };
            cellLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Background");

            var nonPhotoItem = new StackLayout();
            // Visibility follows the page's title, not the item, so every row picks the same
            // layout.
            nonPhotoItem.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.PageTitle", converter: visibilityConverter, converterParameter: "Non_Photo_ListPage", source: this));
            nonPhotoItem.Orientation = StackOrientation.Horizontal;
            nonPhotoItem.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness_Cell");
            nonPhotoItem.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Label");

            var iconLabel = new Label();
            iconLabel.SetBinding(Label.TextProperty, ".Icon");
            iconLabel.SetDynamicResource(Label.FontSizeProperty, "Font_Small");
            iconLabel.SetDynamicResource(VisualElement.StyleProperty, "G_IconLabel");
            iconLabel.VerticalTextAlignment = TextAlignment.Center;
            nonPhotoItem.Children.Add(iconLabel);

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, ".DisplayName");
            nameLabel.SetDynamicResource(Label.FontSizeProperty, "Font_Small");
            nameLabel.VerticalTextAlignment = TextAlignment.Center;
            nonPhotoItem.Children.Add(nameLabel);

            cellLayout.Children.Add(nonPhotoItem);

            var imageLayout = new StackLayout();
            // Bound to nonPhotoItem's visibility with the "INVERT" parameter so that exactly one of
            // the two layouts is shown in each row.
            imageLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", converter: visibilityConverter, converterParameter: "INVERT", source: nonPhotoItem));
            imageLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Horizontal_Thickness_Cell");
            imageLayout.Orientation = StackOrientation.Horizontal;

            var image = new Image();
            image.SetBinding(Image.SourceProperty, ".Image");
            // Fixed 70 by 70 box; AspectFit scales the photo to fit inside it without cropping or
            // distortion.
            image.HeightRequest = 70d;
            image.WidthRequest = 70d;
            image.Aspect = Aspect.AspectFit;
            imageLayout.Children.Add(image);

            cellLayout.Children.Add(imageLayout);

            viewCell.View = cellLayout;
            return viewCell;
        }
    }
}
