/*
 * Collects a policy number and zip code, and enables submit only when both are non-blank. The
 * "ADD_POLICY" action checks minimum lengths first, then calls the insured portal service on a
 * background task. A non-empty result is added to the shared lookup list, the page is popped and a
 * success alert is shown.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models.InsuredPortal;
using MiteDex.Services;
using Xamarin.Forms;
using static MiteDex.Helper.Tools;

namespace MiteDex.ViewModels.Menu
{
	public class AddPolicyVM : FormVM
	{
		#region Private Fields
		private static readonly ILog _Log = LoggerService.GetLog(nameof(AddPolicyVM));
		#endregion

		#region Public Properties
		public INavigation CurrentContentPageNavigation { get; internal set; }
		/// <summary>
		/// Both values are trimmed, so input made only of whitespace keeps the button disabled.
		/// </summary>
		public override bool EnableSubmitButton => !string.IsNullOrEmpty(PolicyNumber.Trim()) && !string.IsNullOrEmpty(ZipCode.Trim());

		public string PolicyNumber
		{
			get => Get("");
			set
			{
				if (Set(value))
					Notify(nameof(EnableSubmitButton));
			}
		}

		public string ZipCode
		{
			get => Get("");
			set
			{
				if (Set(value))
					Notify(nameof(EnableSubmitButton));
			}
		}
		#endregion

		#region Public Methods
		public override async Task StringActionAsync(string str)
		{
			// Validation runs before the background task, so a short field only raises an alert
			// and no service call is made.
			if (str == "ADD_POLICY" && FieldsAreValid())
				await Task.Run(AddPolicy).ConfigureAwait(false);
		}
		#endregion

		#region Private Methods
		private void AddPolicy()
		{
			var searchResult = CallService(() => InsuredPortalService.AddPolicy(PolicyNumber, ZipCode),
				successAction: () => _Log.Info(null, null, "Adding policy was successful."));

			// A null or empty result adds nothing and leaves the page open.
			if (searchResult != null && !searchResult.IsEmpty())
			{
				AppValues.Instance.AddLookupPolicy(new LookupPolicy
				{
					PolicyNumber = searchResult.PolicyNumber,
					PolicyStatusDesc = searchResult.PolicyStatusDesc
				});
				Tools.TryPopPage(CurrentContentPageNavigation, false, caller: nameof(AddPolicy));
				DisplayAlert(Tools.Translate("L_Succesfully_added_policy"));
			}

			// This is raised whether or not the add succeeded, so the bound button state
			// refreshes.
			Notify(nameof(EnableSubmitButton));
		}

		private bool FieldsAreValid(string msg = "L_Please_enter_a_valid")
		{
			// Checking stops at the first short field, so only one alert shows. Only length is
			// checked: a 9-character number fails, while any 10 characters pass.
			if (PolicyNumber.Trim().Length < 10)
			{
				DisplayAlert($"{Tools.Translate(msg)} {Tools.Translate("L_10_digit_policy_number")}");
				return false;
			}
			if (ZipCode.Trim().Length < 5)
			{
				DisplayAlert($"{Tools.Translate(msg)} {Tools.Translate("L_5_digit_zip_code")}");
				return false;
			}
			return true;
		}
		#endregion
	}
}
