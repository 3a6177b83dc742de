/*
 * Builds the police-report section of the new-claim page in code and returns it as one framed
 * view. The label, the two entries and the photos cell have no binding source of their own, so
 * they bind against whatever binding context the returned view inherits once it is placed on the
 * page.
 */
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.TabClaims
{
	public partial class NewClaimPage
	{
		private const string PhotosIcon = Icomoon.Images;

		/// <summary>
		/// Returns a ContentView typed as object, which holds one vertical stack of four children
		/// in display order.
		/// </summary>
		internal object LoadPoliceReportTemplate()
		{
			var container = new ContentView();
			// With dynamic resources, the look follows later changes to these resource keys, and a
			// missing key leaves the property at its default.
			container.SetDynamicResource(TemplatedView.ControlTemplateProperty, "FramedContainer");
			container.SetDynamicResource(View.MarginProperty, "Top_Thickness");

			var layout = new StackLayout();
			layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Background");
			layout.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Label");

			var hasPoliceReportLabel = new Label();
			hasPoliceReportLabel.SetBinding(Label.TextProperty, Translate("L_Has_police_report"));
			hasPoliceReportLabel.SetDynamicResource(Label.FontSizeProperty, "Font_Micro");
			layout.Children.Add(hasPoliceReportLabel);

			var departmentEntry = new Entry();
			departmentEntry.SetBinding(Entry.PlaceholderProperty, Translate("L_Department_Name"));
			// The path must match the context's property name exactly, because a path with no
			// match just leaves the entry blank.
			departmentEntry.SetBinding(Entry.TextProperty, new Binding("PoliceDeparment"));
			departmentEntry.SetDynamicResource(Entry.FontSizeProperty, "Font_Small");
			layout.Children.Add(departmentEntry);

			var reportNumberEntry = new Entry();
			reportNumberEntry.SetBinding(Entry.PlaceholderProperty, Translate("L_Report_Number"));
			reportNumberEntry.SetBinding(Entry.TextProperty, new Binding("PoliceReportNumber"));
			reportNumberEntry.SetDynamicResource(Entry.FontSizeProperty, "Font_Small");
			layout.Children.Add(reportNumberEntry);

			var photosCell = new FrameCell();
			photosCell.SetValue(FrameCell.IsNavigationFrameProperty, true);
			photosCell.SetValue(FrameCell.LabelIconProperty, PhotosIcon);
			photosCell.SetBinding(FrameCell.KeyLabelProperty, Translate("L_Police_Report_Photos"));
			photosCell.SetBinding(FrameCell.ValueLabelProperty, new Binding("PoliceReportPhotos.Count"));
			// If no "objectConverter" resource is found, FindConverter yields null and the raw
			// photo collection becomes the command parameter.
			photosCell.SetBinding(FrameCell.CommandParameterProperty, new Binding("PoliceReportPhotos", converter: FindConverter("objectConverter"), converterParameter: "Police Report Photos"));
			layout.Children.Add(photosCell);

			container.Content = layout;
			return container;
		}

		private IValueConverter FindConverter(string key)
		{
			// Page resources are searched before application resources, so a page-level key hides
			// an application one. A match that is not a converter returns null here without trying
			// the application.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value as IValueConverter;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value as IValueConverter;
			}
			return null;
		}
	}
}
