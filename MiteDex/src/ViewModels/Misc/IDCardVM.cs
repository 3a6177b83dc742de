/*
 * Picks the ID card document either for a chosen vehicle or, for a non-owner policy, the first
 * card, and exposes its effective and expiration dates. Each card maps numeric form ids to
 * descriptions. When a card has several, the form whose description contains the current effective
 * date is chosen, and UpdateIdCard reselects by a period string. "OPEN_ID_DOCUMENT" then opens the
 * selected form id and description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Services;
using MiteDex.Views.Misc;
using Xamarin.Forms;

namespace MiteDex.ViewModels.Misc
{
	public class IDCardVM : FormVM
	{
		#region Private Fields
		private static readonly ILog _Log = LoggerService.GetLog(nameof(IDCardVM));
		#endregion

		#region Constructors
		public IDCardVM()
		{
			// Non-owner policies get their card here in the constructor; other policies get theirs
			// when SetVehicle is called.
			if (AppValues.Instance.PolicyDetails.PolicyInstance.PolicyType.Label == "Non-Owner")
				SetNonOwnerIdCards();
		}
		#endregion

		#region Public Properties
		public string Effective
		{
			get => Get(AppValues.Instance?.PolicyDetails?.PolicyInstance.EffectiveDate.ToDateString);
			set => Set(value);
		}
		public string Expiration
		{
			get => Get(AppValues.Instance?.PolicyDetails?.PolicyInstance.ExpirationDate.ToDateString);
			set => Set(value);
		}
		public Vehicle Vehicle
		{
			get => Get<Vehicle>();
			set => Set(value);
		}
		#endregion

		#region Private Properties
		private IdCard _IdCard { get; set; }
		private string Description { get; set; }
		private string FormId { get; set; }
		#endregion

		#region Public Methods
		public override void StringAction(string str)
		{
			switch (str)
			{
				case "POP_PAGE":
					Tools.TryPopPage(CurrentPage.Navigation, isModalPage: false, caller: "StringAction");
					break;
				case "OPEN_ID_DOCUMENT":
					Tools.OpenPlatformSpecificDocument(Description, FormId, this).ConfigureAwait(false);
					break;
				default:
					throw new NotImplementedException($"Please implement case '{str}' for action 'StringAction'.");
			}
		}

		public void UpdateIdCard(string effective)
		{
			// Casting to a nullable pair makes FirstOrDefault return null instead of a default
			// pair with key 0. As a result, when no description matches, FormId and Description
			// become null.
			var pair = _IdCard.FormIds.Where(c => c.Value.Contains(effective)).Cast<KeyValuePair<int, string>?>().FirstOrDefault();
			FormId = pair.HasValue ? pair.Value.Key.ToString() : null;
			Description = pair.HasValue ? pair.Value.Value : null;
			// "Effective A - B" splits into "A" and "B". A string without " - " leaves both dates
			// unchanged, while FormId and Description are still updated above.
			var eff = effective.Replace("Effective ", "").Split(new[] { " - " }, StringSplitOptions.None);
			if (eff.Length > 1)
			{
				Effective = eff[0];
				Expiration = eff[1];
			}
		}

		internal void SetVehicle(Vehicle value)
		{
			Vehicle = value;

			if (Tools.GetIdCardFormIds(out List<IdCard> allCards))
			{
				// Vehicles are compared with ==, so _IdCard is null when no card matches.
				var cards = allCards.Where(c => c.Vehicle == value);
				_IdCard = cards?.FirstOrDefault();

				SetFormIdAndDescription();
			}
		}
		#endregion

		#region Private Methods
		private void SetNonOwnerIdCards()
		{
			if (Tools.GetIdCardFormIds(out List<IdCard> allCards))
			{
				_IdCard = allCards.FirstOrDefault();

				SetFormIdAndDescription();
			}
		}

		private void SetFormIdAndDescription()
		{
			if (_IdCard.FormIds.Count > 1)
			{
				// Dashes in Effective are replaced with slashes before the substring match against
				// each description.
				var pair = _IdCard.FormIds.Where(c => c.Value.Contains(Effective.Replace("-", "/"))).Cast<KeyValuePair<int, string>?>().FirstOrDefault();
				FormId = pair is null ? null : $"{pair.Value.Key}";
				Description = pair is null ? null : pair.Value.Value;
			}
			else
			{
				// With a single form id, that form is used without any date matching.
				var pair = _IdCard.FormIds.FirstOrDefault();
				FormId = $"{pair.Key}";
				Description = pair.Value;
			}
		}
		#endregion
	}
}
