/*
 * Drives the ID card vehicle picker. Choosing a vehicle fetches the ID card page from the page
 * factory, hands it the vehicle and pushes it. Other actions open a picker, show an alert, or log
 * input that nothing handles.
 */
using System.Runtime.CompilerServices;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models.InsuredPortal;
using MiteDex.Services;
using MiteDex.Views.Misc;
using Xamarin.Forms;
using System;

namespace MiteDex.ViewModels.Misc
{
	public class VehiclePickerVM : BaseViewModel
	{
		#region Private Fields
		private static readonly ILog _Log = LoggerService.GetLog(nameof(VehiclePickerVM));
		#endregion

		#region Public Properties

		public Vehicle SelectedPickerItem
		{
			get => Get<Vehicle>();
			set
			{
				if (Set(value) && value != null)
				{
					// Assigning null re-enters this setter, but the null check stops it there.
					SelectedPickerItem = null;//Make sure they can open the same value again
					var page = (IDCardPage)Tools.PageFactory.GetPage(Enums.NavPages.IDCardPage);
					// If the factory returns no page, the selection is simply dropped.
					if (page != null)
					{
						page.VM.SetVehicle(value);//Can't process another task till this is finished
						Tools.EventRec = Tools.EventRec + "\nSelectedPickerIDCard: " + page.VM.Vehicle.DisplayName;
						Tools.TryPushPage(CurrentPage.Navigation, page, isModalPage: false, animation: true);
					}
				}
			}
		}
		#endregion

		#region Public Methods
		public override void GenericAction(object obj)
		{
			if (obj is Picker picker)
				picker.Open();
			else
				LogError(obj);
		}

		public override void StringAction(string str)
		{
			if (str == "Alert")
				Tools.DisplayAlertInActive();
			else if (str == "ICError")
				_Log.Warn("Id Cards picker issue");
			else
				LogError(str);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The exception is thrown and caught within this method, so the warning is logged with it
		/// attached and nothing reaches the caller. Action defaults to the calling member's name.
		/// </summary>
		private void LogError(object obj, [CallerMemberName] string action = null)
		{
			try
			{
				throw new NotImplementedException($"Please implement case '{obj}' for action '{action}'.");
			}
			catch (Exception ex)
			{
				Tools.EventRec += $"\nTime: {DateTime.Now}; In LogError; \nnote: ";
				_Log.Warn("Policy Status: " + AppValues.Instance?.PolicyDetails?.PolicyInstance?.PolicyStatus?.Label, ex: ex);
			}
		}
		#endregion
	}
}
