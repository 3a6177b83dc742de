/*
 * Vehicle entry in a claim, using the same ActualVM edit-copy flow as the person entry. Make,
 * Model and Year make up DisplayName and decide IsEmpty and EnableSubmitButton, so their setters
 * raise those properties. VIN, colour, damage and plate only count through HasValues.
 */
using System;
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;

namespace MiteDex.ViewModels.UserControls.Claims
{
	public class VehicleVM : BaseViewModel, IClaimDetail
	{
		public Guid Id { get; set; } = Tools.NewGuid;
		public Guid ParentId { get; set; }
		public VehicleDriverPassengerVM ParentVM { get; set; }

		public VehicleVM()
		{
		}

		public VehicleVM(Guid parentId)
		{
			ParentId = parentId;
		}

		public VehicleVM ActualVM { get; set; }
		public string Color { get => Get<string>(""); set => Set(value); }
		public string Damage { get => Get<string>(""); set => Set(value); }
		/// <summary>
		/// Only the ends are trimmed. Make "Ford", Model "" and Year "2015" give "Ford  2015", with
		/// a double space.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return $"{Make} {Model} {Year}".Trim();
			}
		}
		public override bool EnableSubmitButton => !string.IsNullOrEmpty(Make?.Trim()) && !string.IsNullOrEmpty(Model?.Trim()) &&
												   !string.IsNullOrEmpty(Year?.Trim());
		/// <summary>
		/// A plain auto-property, so changing it raises no notification.
		/// </summary>
		public string Icon { get; set; } = Icomoon.Car;
		public bool IsEmpty => string.IsNullOrEmpty(Make) && string.IsNullOrEmpty(Model) && string.IsNullOrEmpty(Year);
		public bool IsInsuredObject { get => Get<bool>(false); set => Set(value); }
		public bool IsPolicyItem { get => Get<bool>(false); set => Set(value); }

		public string LicensePlate { get => Get<string>(""); set => Set(value); }

		public string Make { get => Get<string>(""); set { if (Set(value)) NotifyProperties(); } }
		public string Model { get => Get<string>(""); set { if (Set(value)) NotifyProperties(); } }
		public string Title => "Vehicle";
		public string VIN { get => Get<string>(""); set => Set(value); }
		public string Year { get => Get<string>(""); set { if (Set(value)) NotifyProperties(); } }
		/// <summary>
		/// Raises DisplayName and IsEmpty but not EnableSubmitButton.
		/// </summary>
		public void ClearObject()
		{
			Clear();
			IsInsuredObject = ActualVM.IsInsuredObject;

			Notify("DisplayName");
			Notify("IsEmpty");

		}

		/// <summary>
		/// For an insured vehicle the flag is forced back to true after clearing.
		/// </summary>
		public void Delete()
		{
			if (ActualVM.IsInsuredObject)
			{
				ActualVM.Clear();
				ActualVM.IsInsuredObject = true;
			}
			else ActualVM.Clear();

			ActualVM.Notify("DisplayName");
			ActualVM.Notify("IsEmpty");

		}

		public object GetModel()
		{
			return new
			{
				Id,
				ParentId,
				Color,
				Damage,
				LicensePlate,
				Make,
				Model,
				Year,
				VIN
			};
		}

		/// <summary>
		/// Year must parse as an integer above 3 or it is replaced by an empty string. "2015"
		/// passes, while "3" and "abc" both become "".
		/// </summary>
		public bool HasValidFields()
		{
			return ValidateFields(new Dict
			{
				{ "L_enter_make".Translate(), Make },
				{ "L_enter_model".Translate(), Model },
				{ "L_enter_valid_year".Translate(), int.TryParse(Year, out int year) && year > 3 ? Year : "" }
			});
		}

		/// <summary>
		/// True when any field has a value, including the ones IsEmpty ignores. For example, only
		/// VIN "X" gives true.
		/// </summary>
		public bool HasValues()
		{
			return !IsEmpty || !string.IsNullOrEmpty(VIN) || !string.IsNullOrEmpty(Color) || !string.IsNullOrEmpty(Damage) ||
				   !string.IsNullOrEmpty(LicensePlate);
		}

		public void NotifyProperties()
		{
			Notify("DisplayName");
			Notify("IsEmpty");
			Notify("EnableSubmitButton");
		}

		/// <summary>
		/// IsInsuredObject and Icon are not copied. The Make, Model and Year setters on ActualVM
		/// already raise its computed properties when a value changes.
		/// </summary>
		public void Save()
		{
			ActualVM.Make = Make;
			ActualVM.Model = Model;
			ActualVM.VIN = VIN;
			ActualVM.Year = Year;
			ActualVM.Damage = Damage;
			ActualVM.Color = Color;
			ActualVM.LicensePlate = LicensePlate;
			ActualVM.IsPolicyItem = IsPolicyItem;

			ActualVM.Notify("DisplayName"); 
			ActualVM.Notify("IsEmpty");
		}

		/// <summary>
		/// Also takes Id and ParentId, so this copy reports the stored vehicle's identity.
		/// </summary>
		public void SetObjectForView()
		{
			Make = ActualVM.Make;
			Model = ActualVM.Model;
			VIN = ActualVM.VIN;
			Year = ActualVM.Year;
			Damage = ActualVM.Damage;
			Color = ActualVM.Color;
			LicensePlate = ActualVM.LicensePlate;
			IsPolicyItem = ActualVM.IsPolicyItem;
			IsInsuredObject = ActualVM.IsInsuredObject;
			Id = ActualVM.Id;
			ParentId = ActualVM.ParentId;
			Notify("DisplayName");
			Notify("IsEmpty");

		}
	}
}
