using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.ViewModels.Menu.Settings;
using Xamarin.CommunityToolkit.UI.Views;
using MiteDex.Services.Routing;
using Xamarin.Essentials;
using MiteDex.Views.UserControls.ContentViews.ContactCards;
using MiteDex.Views.UserControls.ContentViews.Misc;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using MiteDex.Enums;
using MiteDex.Services.Static;
using MiteDex.Helper.MarkupExtensions;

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
		/// Builds the policy view as two framed blocks: number and status, then the contact notes
		/// with the agent button. The policy bindings resolve against whatever binding context the
		/// returned view receives.
		/// </summary>
		private View CreatePolicyTemplate()
		{
			var root = new StackLayout();
			root.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Layout_Small");
			root.SetDynamicResource(Layout.PaddingProperty, "Vertical_Thickness");

			// Policy number and status
			var policyContainer = new ContentView
			{
				ControlTemplate = (ControlTemplate)FindResource("FramedContainer")
			};
			var policyGrid = new PolicyNumberStatusGrid();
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
			contactStack.SetDynamicResource(Layout.PaddingProperty, "Thickness");
			contactStack.SetDynamicResource(StackLayout.SpacingProperty, "Spacing_Label");

			var contactsBullet = CreateBulletLabel("L_3_phone_nums_3_email_addresses_1_phone_num");
			contactStack.Children.Add(contactsBullet);

			// The star column lets the note wrap in the remaining width, while the auto column
			// keeps the agent button at its natural size on the same row.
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
			agentPageButton.SetDynamicResource(Layout.PaddingProperty, "Thickness_Medium");
			agentPageButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "G_DarkGreen");

			var agentTap = new TapGestureRecognizer();
			// Binds by path against the inherited binding context, so the tap does nothing unless
			// that context exposes ActionAsync.
			agentTap.SetBinding(TapGestureRecognizer.CommandProperty, "ActionAsync");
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
		/// Text comes from a translation key; the colours are dynamic resources, so theme changes
		/// apply without rebuilding the view.
		/// </summary>
		private static BulletLabel CreateBulletLabel(string textKey)
		{
			var bulletLabel = new BulletLabel();
			bulletLabel.SetBinding(BulletLabel.ValueProperty, ProvideBinding(new TExtension { Text = textKey }));
			bulletLabel.SetDynamicResource(BulletLabel.ValueColorProperty, "M_Label");
			bulletLabel.SetDynamicResource(BulletLabel.BulletColorProperty, "M_Theme_Icon");
			return bulletLabel;
		}

		private static BindingBase ProvideBinding(IMarkupExtension<BindingBase> extension)
		{
			// Passes a null service provider, so the extensions must build their binding without
			// one.
			return extension.ProvideValue(null);
		}

		/// <summary>
		/// Looks up the page's own resources first, then the application's, so a page-level key
		/// hides an app-level one with the same name. Returns null when neither has the key, and
		/// the casts at the call sites then yield a null template or converter.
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
	}
}
