/*
 * Lets the user switch between policies in the shared lookup list. Picking a new item loads that
 * policy on a background task. On success it updates the app-wide policy state, returns the parent
 * menu to the Home view, closes the menu and pops this page. On failure the selection is reverted
 * to the previous item.
 */
using System;
using System.Threading.Tasks;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Services;
using Xamarin.Forms;
using static MiteDex.Helper.Tools;

namespace MiteDex.ViewModels.Menu
{
	public class MultiplePoliciesVM : FormVM, IChildViewModel<MasterVM>
	{
		#region Private Fields
		private static readonly ILog _Log = LoggerService.GetLog(nameof(MultiplePoliciesVM));
		private LookupPolicy _previousSelectedItem;
		/// <summary>
		/// This flag is false until the first assignment to SelectedItem, so that first set does
		/// not load a policy. It is also cleared before a revert, so the rollback does not trigger
		/// another load.
		/// </summary>
		private bool _updatePolicy;
		#endregion

		#region Public Properties
		public INavigation CurrentContentPageNavigation { get; internal set; }
		public MasterVM ParentVM { get; set; }
		public LookupPolicy SelectedItem
		{
			// Defaults to the first lookup policy while nothing has been set.
			get => Get(AppValues.Instance.LookupPolicies[0]);
			set
			{
				// The current value is captured before Set so that a failed load can restore it.
				_previousSelectedItem = SelectedItem;
				Tools.EventRec += $"\nTime: {DateTime.Now}; SelectedItem: {value}";
				if (Set(value) && _updatePolicy && !(value is null))
					Task.Run(() => OpenNewHomePage(value.PolicyNumber));
				_updatePolicy = true;
			}
		}
		#endregion

		#region Private Methods
		private void OpenNewHomePage(string policyNumber)
		{
			var policyDetails = CallService(() => InsuredPortalService.GetPolicy(new SqlRec
			{
				["PolicyNumber"] = policyNumber
			}),
				loading: "L_Loading_policy",
				error: "L_Error_Load_policy",
				parentMethod: nameof(OpenNewHomePage),
				logMsg: $"Unable to load policy.");

			if (policyDetails != null)
			{
				AppValues.Instance.Update(policyDetails);
				ParentVM.CurrentSelectedMenu = Enums.ContentViews.Home;
				ParentVM.Title = true;
				ParentVM.MenuVM.IsOpened = false;
				Tools.ClearStaticFields();
				Tools.TryPopPage(CurrentContentPageNavigation, false, caller: nameof(OpenNewHomePage));
				Tools.EventRec += $"\nTime: {DateTime.Now}; Popped page";
			}
			else
			{
				_updatePolicy = false;
				SelectedItem = _previousSelectedItem;
			}
		}
		#endregion
	}
}
