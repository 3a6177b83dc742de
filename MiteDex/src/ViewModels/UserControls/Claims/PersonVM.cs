/*
 * Person entry in a claim, built on an edit-copy pattern. SetObjectForView copies the stored
 * ActualVM into this instance for a form. Save writes the edited fields back, ClearObject resets
 * the form, and Delete clears the stored object. NotifyProperties raises the computed properties,
 * DisplayName, IsEmpty and EnableSubmitButton, which plain field setters do not raise. GetModel
 * groups the fields into name and address objects for output.
 */
using System;
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using MiteDex.Views;
using MiteDex.Views.TabClaims;
using Xamarin.Forms;


namespace MiteDex.ViewModels.UserControls.Claims
{
	public class PersonVM : BaseViewModel, IClaimDetail
	{
		/// <summary>
		/// Each instance starts with a new Guid. SetObjectForView then replaces it with ActualVM's
		/// Id, so the edit copy reports the stored object's identity.
		/// </summary>
		public Guid Id { get; set; } = Tools.NewGuid;
		public Guid ParentId { get; set; }
		public PersonVM()
		{
		}

		/// <summary>
		/// A call to new PersonVM() binds to the parameterless constructor, so this optional
		/// default only matters when a caller names it. ParentId is Guid.Empty either way.
		/// </summary>
		public PersonVM(Guid parentId = default)
		{
			ParentId = parentId;
		}

		/// <summary>
		/// The stored object this instance edits. It must be set before ClearObject, Delete, Save
		/// or SetObjectForView, because each of them dereferences it.
		/// </summary>
		public PersonVM ActualVM { get; set; }
		public string City { get => Get<string>(""); set => Set(value); }

		public string DateOfBirth { get => Get<string>(""); set => Set(value); }

		public string DisplayName => FullName?.Trim();

		public string EmailAddress { get => Get<string>(""); set => Set(value); }
		/// <summary>
		/// Uses the trimmed name, so a name of "  " becomes "" and the button stays disabled.
		/// </summary>
		public override bool EnableSubmitButton => !string.IsNullOrEmpty(FullName.Trim());

		/// <summary>
		/// NotifyProperties runs only when Set returns true, so assigning the same name again
		/// raises nothing.
		/// </summary>
		public string FullName { get => Get<string>(""); set { if (Set(value)) NotifyProperties(); } }
		public virtual string Icon => Icomoon.User;
		/// <summary>
		/// Uses the trimmed DisplayName, so a whitespace-only name still counts as empty. All eight
		/// fields must be empty for this to be true.
		/// </summary>
		public bool IsEmpty
		{
			get => string.IsNullOrEmpty(DisplayName) && string.IsNullOrEmpty(City) && string.IsNullOrEmpty(DateOfBirth) &&
				   string.IsNullOrEmpty(EmailAddress) && string.IsNullOrEmpty(PhoneNumber) && string.IsNullOrEmpty(State) &&
				   string.IsNullOrEmpty(Street) && string.IsNullOrEmpty(ZipCode);
		}
		public bool IsInsuredObject { get => Get<bool>(false); set => Set(value); }
		public bool IsPolicyItem { get => Get<bool>(false); set => Set(value); }
		public object NameInfo
		{
			get => new
			{
				FullName,
				EmailAddress,
				DateOfBirth,
				PhoneNumber
			};
		}

		public string PhoneNumber { get => Get<string>(""); set => Set(value); }

		public string State { get => Get<string>(); set => Set(value); }

		public string Street { get => Get<string>(""); set => Set(value); }
		public string Title => GetTitle();

		public string ZipCode { get => Get<string>(""); set => Set(value); }
		internal object AddressInfo
		{
			get => new
			{
				City,
				State,
				Street,
				ZipCode
			};
		}

		/// <summary>
		/// The base Clear resets the fields, then the insured flag is copied back from ActualVM so
		/// clearing the form keeps it.
		/// </summary>
		public virtual void ClearObject()
		{
			Clear();
			IsInsuredObject = ActualVM.IsInsuredObject;
			NotifyProperties();

		}

		/// <summary>
		/// For an insured object the flag is forced back to true after clearing. Other objects keep
		/// whatever Clear leaves.
		/// </summary>
		public virtual void Delete()
		{
			if (ActualVM.IsInsuredObject)
			{
				ActualVM.Clear();
				ActualVM.IsInsuredObject = true;
			}
			else ActualVM.Clear();

			ActualVM.NotifyProperties();

		}

		public virtual object GetModel()
		{
			return new
			{
				Id,
				ParentId,
				NameInfo,
				AddressInfo
			};
		}

		public virtual string GetTitle()
		{
			return "Person";
		}

		/// <summary>
		/// Sends one entry to ValidateFields: the translated "L_Enter_name" text paired with
		/// FullName.
		/// </summary>
		public bool HasValidFields()
		{
			return ValidateFields(new Dict
			{
				{ Tools.Translate("L_Enter_name"), FullName }
			});
		}

		public void NotifyProperties()
		{
			Notify("DisplayName");
			Notify("IsEmpty");
			Notify("EnableSubmitButton");
		}

		/// <summary>
		/// Copies every editable field and both flags to ActualVM. Id and ParentId are not copied.
		/// </summary>
		public virtual void Save()
		{
			ActualVM.FullName = FullName;
			ActualVM.DateOfBirth = DateOfBirth;
			ActualVM.City = City;
			ActualVM.EmailAddress = EmailAddress;
			ActualVM.PhoneNumber = PhoneNumber;
			ActualVM.State = State;
			ActualVM.Street = Street;
			ActualVM.ZipCode = ZipCode;
			ActualVM.IsPolicyItem = IsPolicyItem;
			ActualVM.IsInsuredObject = IsInsuredObject;
			ActualVM.NotifyProperties();

		}

		/// <summary>
		/// Also takes Id and ParentId from ActualVM, so GetModel on this copy returns the stored
		/// identity.
		/// </summary>
		public virtual void SetObjectForView()
		{
			FullName = ActualVM.FullName;
			DateOfBirth = ActualVM.DateOfBirth;
			City = ActualVM.City;
			EmailAddress = ActualVM.EmailAddress;
			PhoneNumber = ActualVM.PhoneNumber;
			State = ActualVM.State;
			Street = ActualVM.Street;
			ZipCode = ActualVM.ZipCode;
			IsPolicyItem = ActualVM.IsPolicyItem;
			IsInsuredObject = ActualVM.IsInsuredObject;
			Id = ActualVM.Id;
			ParentId = ActualVM.ParentId;
			NotifyProperties();


		}
	}
}
