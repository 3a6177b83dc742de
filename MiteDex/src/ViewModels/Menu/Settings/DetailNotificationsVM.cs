/*
 * Edits a single notification subscription (email, SMS text or automated voice call) and the app's
 * display language. BuildView copies a subscription into bindable properties. StringAction sends
 * the page's button commands either to validation followed by a background add or update, or to a
 * background delete. After a successful service call, the cached subscription list in AppValues is
 * patched and refreshed and the page is popped. Most setters go through SetAndCompare, so the
 * submit button's enabled state is recomputed after each edit; LanguageVM keeps the language in
 * Preferences and asks the user before switching.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models.InsuredPortal.Notifications;
using MiteDex.Services;
using MiteDex.ViewModels.UserControls.Menu;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MiteDex.ViewModels.Menu.Settings
{
	/// <summary>
	/// The current kind of subscription is held as a Title string, which must equal EMAIL, PHONE or
	/// SMS; that value picks the branch in validation, delete and update.
	/// </summary>
	public class DetailNotificationsVM : FormVM, IDetail
	{
		public const string EMAIL = "Email Notifications";
		public const string LANG_ENGLISH = "en";
		public const string LANG_SPANISH = "es";
		public const string PHONE = "Automated Voice";
		public const string SMS = "SMS Notifications";

		/// <summary>
		/// Each Active flag defaults to true until BuildView copies the stored value in.
		/// </summary>
		public bool ActiveCancelReminder { get => Get(true); set => SetAndCompare(value); }
		public bool ActiveDeclinedPayment { get => Get(true); set => SetAndCompare(value); }
		public bool ActiveExpiringCard { get => Get(true); set => SetAndCompare(value); }
		public bool ActivePayment { get => Get(true); set => SetAndCompare(value); }
		public bool ActivePaymentConfirmation { get => Get(true); set => SetAndCompare(value); }
		public bool ActivePendingCancel { get => Get(true); set => SetAndCompare(value); }
		/// <summary>
		/// Set to 0 for email, 1 for SMS and 2 for a voice call by the matching Set method.
		/// </summary>
		public int CurrentGroup { get; set; }
		/// <summary>
		/// The item given to BuildView, kept as the baseline that EnableSubmitButton compares the
		/// edited values against.
		/// </summary>
		public IComparer CurrentObj { get => Get<IComparer>(); set => Set(value); }
		public string EmailAddress { get => Get(""); set => SetAndCompare(value);}
		public override bool EnableSubmitButton
		{
			get
			{
				// Any Title other than EMAIL is checked through PhoneNumber. Input counts only
				// when it has non-blank text and either there is no baseline or
				// CurrentObj.IsSameObject(this) returns false.
				return Title == EMAIL
					? !string.IsNullOrEmpty(EmailAddress?.Trim()) && (CurrentObj is null || !CurrentObj.IsSameObject(this))
					: !string.IsNullOrEmpty(PhoneNumber?.Trim()) && (CurrentObj is null || !CurrentObj.IsSameObject(this));
			}
		}
		public int Id { get; set; }
		/// <summary>
		/// True while Id is 0; raised again through NotifyProperties after BuildView.
		/// </summary>
		public bool IsEmpty => Id == 0;
		public bool IsPrimary { get => Get(false); set => Set(value); }
		/// <summary>
		/// 1 pairs with Languages[0]; the SelectedLanguage setter writes 2 for any other key.
		/// </summary>
		public int LanguageType { get => Get(1); set => SetAndCompare(value); }
		public DateTime LastReminderDate { get; set; }
		public bool OptIn { get => Get(true); set => SetAndCompare(value); }
		public string PhoneNumber { get => Get(""); set => SetAndCompare(value); }
		public string PolicyNumber { get => Get(""); set => Set(value); }
		public bool PromotionalItems { get => Get(true); set => SetAndCompare(value); }
		public KeyValuePair<string, string> SelectedLanguage
		{
			// Until a value is set, this is the first entry, the English pair.
			get => Get(Languages[0]);
			set
			{
				Set(value);

				// Rewrites LanguageType from the key, so choosing the "es" pair stores 2 and the
				// "en" pair stores 1.
				LanguageType = value.Key == LANG_ENGLISH ? 1 : 2;
			}
		}
		public string Title { get => Get(""); set => Set(value); }
		public int UserSubscriptionId { get; set; }

		/// <summary>
		/// Order matters: index 0 must be English and index 1 Spanish, because
		/// SetCommonSubscriptions and the default above select entries by index.
		/// </summary>
		public ObservableCollection<KeyValuePair<string, string>> Languages { get; set; } = new ObservableCollection<KeyValuePair<string, string>>
		{
			new KeyValuePair<string, string>(LANG_ENGLISH, Tools.Translate("L_en")),
			new KeyValuePair<string, string>(LANG_SPANISH, Tools.Translate("L_es"))
		};
		public bool ValidCellPhone { get; set; }

		public void ClearObject() { }

		/// <summary>
		/// Runs DeleteNotification on the thread pool without awaiting it, so StringAction returns
		/// at once.
		/// </summary>
		public void Delete() => Task.Run(() => DeleteNotification());

		public object GetModel() => null;

		/// <summary>
		/// Titles other than the three known ones pass. A phone number must be exactly 10
		/// characters after trimming, so "12345 67890" (11) fails and shows an alert.
		/// </summary>
		public bool HasValidFields()
		{
			if (Title == EMAIL)
			{
				if (!EmailAddress.IsValidEmail(false))
				{
					Tools.DisplayAlert("Please enter a valid email address.");
					return false;
				}
			}
			else if (Title == PHONE || Title == SMS)
			{
				if (PhoneNumber.Trim().Length != 10)
				{
					Tools.DisplayAlert("Please enter a valid phone number.");
					return false;
				}
			}

			return true;
		}

		public void NotifyProperties()
		{
			Notify(nameof(Title));
			Notify(nameof(IsEmpty));
		}

		public void Save() { }

		/// <summary>
		/// "Add" and "Save" share one path, and str is passed on so UpdateNotifications can choose
		/// between replacing and appending. Any unknown command pops the page.
		/// </summary>
		public override void StringAction(string str)
		{
			switch (str)
			{
				case "Add":
				case "Save":
					if (HasValidFields())
						Task.Run(() => UpdateNotifications(str));
					break;
				case "DELETE":
					Delete();
					break;
				default:
					CurrentPage.Navigation.TryPopPage(false);
					break;
			}
		}

		/// <summary>
		/// Expects an item that is also a CommonSubscriptions. Shared fields are copied first; the
		/// type switch then sets Title. An item of none of the three types keeps the previous
		/// Title.
		/// </summary>
		internal void BuildView(IComparer item)
		{
			CurrentObj = item;
			SetCommonSubscriptions(CurrentObj as CommonSubscriptions);

			switch (item)
			{
				case EmailSubscription emailSubscription: SetEmailSubscriptions(emailSubscription); break;
				case SmsSubscription smsSubscription: SetSmsSubscriptions(smsSubscription); break;
				case PhoneSubscription phoneSubscription: SetPhoneSubscriptions(phoneSubscription); break;
			}

			// Raises a change notification under the name "BuildView", then refreshes Title and
			// IsEmpty.
			Notify("BuildView");
			NotifyProperties();
		}

		static readonly ILog _Log = LoggerService.GetLog(nameof(DetailNotificationsVM));

		private async Task DeleteNotification()
		{
			// The rest of the method continues off the caller's context, because
			// ConfigureAwait(false) is used after the delay.
			await Task.Delay(1).ConfigureAwait(false);

			// Only true counts as success; false or null leaves the cache and the page as they
			// are.
			bool? result = false;
			Action UpdateList = null;

			switch (Title)
			{
				case EMAIL:
					result = CallService(() => InsuredPortalService.DeleteEmail(GetEmailObj()),
						successAction: () => _Log.Info(msg: "Deleting Email Notification Completed."));

					// Built now but run only after the service reports success. It removes the
					// cached entry whose Id matches.
					UpdateList = () =>
					{
						var toDelete = AppValues.Instance.Subscription.FirstOrDefault.EmailSubscriptions.Where(c => c.Id == Id).FirstOrDefault();
						AppValues.Instance.Subscription.FirstOrDefault.EmailSubscriptions.Remove(toDelete);
					};
					break;
				case SMS:
					result = CallService(() => InsuredPortalService.DeleteSms(GetSmsObj()),
						successAction: () => _Log.Info(msg: "Deleting SMS Notification Completed."));

					UpdateList = () =>
					{
						var toDelete = AppValues.Instance.Subscription.FirstOrDefault.SmsSubscriptions.Where(c => c.Id == Id).FirstOrDefault();
						AppValues.Instance.Subscription.FirstOrDefault.SmsSubscriptions.Remove(toDelete);
					};
					break;
				case PHONE:
					result = CallService(() => InsuredPortalService.DeletePhone(GetPhoneObj()),
						successAction: () => _Log.Info(msg: "Deleting Phone Notification Completed."));

					UpdateList = () =>
					{
						var toDelete = AppValues.Instance.Subscription.FirstOrDefault.PhoneSubscriptions.Where(c => c.Id == Id).FirstOrDefault();
						AppValues.Instance.Subscription.FirstOrDefault.PhoneSubscriptions.Remove(toDelete);
					};
					break;
				default:
					// Unknown Title: shows a translated error and logs it, without calling the
					// service.
					Tools.DisplayAlertError($"{Tools.Translate("L_Something_went_wrong_while_trying_to_delete")} {Title}", null, null, _Log, nameof(DeleteNotification), "Something went wrong, while trying to delete " + Title);
					return;
			}

			if (result == true)
			{
				// The cache is patched before UpdateSubscriptions so the refresh sees the removal.
				UpdateList?.Invoke();
				AppValues.Instance.UpdateSubscriptions();

				CurrentPage.Navigation.TryPopPage(false);
			}
		}

		/// <summary>
		/// Anonymous payloads use the view model's property names as field names. Email adds
		/// EmailAddress and PromotionalItems; SMS adds LastReminderDate, ValidCellPhone and
		/// PhoneNumber; phone adds only PhoneNumber.
		/// </summary>
		private object GetEmailObj() => new
		{
			EmailAddress,
			PromotionalItems,

			ActiveCancelReminder,
			ActiveDeclinedPayment,
			ActiveExpiringCard,
			ActivePayment,
			ActivePaymentConfirmation,
			ActivePendingCancel,
			Id,
			IsPrimary,
			LanguageType,
			OptIn,
			PolicyNumber,
			UserSubscriptionId
		};

		private object GetPhoneObj() => new
		{
			PhoneNumber,

			ActiveCancelReminder,
			ActiveDeclinedPayment,
			ActiveExpiringCard,
			ActivePayment,
			ActivePaymentConfirmation,
			ActivePendingCancel,
			Id,
			IsPrimary,
			LanguageType,
			OptIn,
			PolicyNumber,
			UserSubscriptionId
		};

		private object GetSmsObj() => new
		{
			LastReminderDate,
			ValidCellPhone,
			PhoneNumber,

			ActiveCancelReminder,
			ActiveDeclinedPayment,
			ActiveExpiringCard,
			ActivePayment,
			ActivePaymentConfirmation,
			ActivePendingCancel,
			Id,
			IsPrimary,
			LanguageType,
			OptIn,
			PolicyNumber,
			UserSubscriptionId
		};

		/// <summary>
		/// CallerMemberName supplies the calling property's name, so every setter using this both
		/// stores its value and notifies EnableSubmitButton.
		/// </summary>
		private void SetAndCompare<T>(T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			Set(value, propertyName);
			Notify(nameof(EnableSubmitButton));
		}

		private void SetCommonSubscriptions(CommonSubscriptions commonSubscriptions)
		{
			// Falls back to the current policy's InsuranceNumber when the subscription carries no
			// policy number.
			PolicyNumber = string.IsNullOrEmpty(commonSubscriptions.PolicyNumber)
				? AppValues.Instance.PolicyDetails.PolicyInstance.InsuranceNumber
				: commonSubscriptions.PolicyNumber;

			UserSubscriptionId = commonSubscriptions.UserSubscriptionId;
			OptIn = commonSubscriptions.OptIn;
			LanguageType = commonSubscriptions.LanguageType;
			IsPrimary = commonSubscriptions.IsPrimary;
			Id = commonSubscriptions.Id;

			ActivePaymentConfirmation = commonSubscriptions.ActivePaymentConfirmation;
			ActivePayment = commonSubscriptions.ActivePayment;
			ActivePendingCancel = commonSubscriptions.ActivePendingCancel;
			ActiveExpiringCard = commonSubscriptions.ActiveExpiringCard;
			ActiveCancelReminder = commonSubscriptions.ActiveCancelReminder;
			ActiveDeclinedPayment = commonSubscriptions.ActiveDeclinedPayment;

			// Assigned last because its setter overwrites LanguageType. A stored 1 stays 1, while
			// any other value, e.g. 0, selects Spanish and becomes 2.
			SelectedLanguage = commonSubscriptions.LanguageType == 1
				? Languages[0]
				: Languages[1];
		}

		private void SetEmailSubscriptions(EmailSubscription emailsubscription)
		{
			Title = EMAIL;
			CurrentGroup = 0;
			EmailAddress = emailsubscription.EmailAddress;
			PromotionalItems = emailsubscription.PromotionalItems;
		}

		private void SetPhoneSubscriptions(PhoneSubscription phonesubscription)
		{
			Title = PHONE;
			CurrentGroup = 2;
			PhoneNumber = phonesubscription.PhoneNumber;
		}

		private void SetSmsSubscriptions(SmsSubscription smsSubscription)
		{
			Title = SMS;
			CurrentGroup = 1;
			PhoneNumber = smsSubscription.PhoneNumber;
			ValidCellPhone = smsSubscription.ValidCellPhone;
			LastReminderDate = smsSubscription.LastReminderDate;
		}

		/// <summary>
		/// CallService returns the saved subscription; a non-null result is treated as success.
		/// </summary>
		private async Task UpdateNotifications(string param)
		{
			await Task.Delay(1).ConfigureAwait(false);

			Action UpdateList = null;
			CommonSubscriptions result = null;

			switch (Title)
			{
				case EMAIL:
					var email = CallService(() => InsuredPortalService.AddOrUpdateEmail(GetEmailObj()),
						successAction: () => _Log.Info(msg: param + " Email Notification Completed."));
					result = email;

					UpdateList = () =>
					{
						// "Save" replaces the cached entry at the index of the matching Id with
						// the returned object. "Add" appends the returned object.
						if (param == nameof(Save))
						{
							var item = AppValues.Instance.Subscription.FirstOrDefault.EmailSubscriptions.Where(c => c.Id == Id).FirstOrDefault();
							var index = AppValues.Instance.Subscription.FirstOrDefault.EmailSubscriptions.IndexOf(item);
							AppValues.Instance.Subscription.FirstOrDefault.EmailSubscriptions[index] = email;
						}
						else AppValues.Instance.Subscription.FirstOrDefault.EmailSubscriptions.Add(email);
					};
					break;
				case SMS:
					var sms = CallService(() => InsuredPortalService.AddOrUpdateSms(GetSmsObj()),
						successAction: () => _Log.Info(msg: param + " SMS Notification Completed."));
					result = sms;

					UpdateList = () =>
					{
						if (param == nameof(Save))
						{
							var item = AppValues.Instance.Subscription.FirstOrDefault.SmsSubscriptions.Where(c => c.Id == Id).FirstOrDefault();
							var index = AppValues.Instance.Subscription.FirstOrDefault.SmsSubscriptions.IndexOf(item);
							AppValues.Instance.Subscription.FirstOrDefault.SmsSubscriptions[index] = sms;
						}
						else AppValues.Instance.Subscription.FirstOrDefault.SmsSubscriptions.Add(sms);
					};
					break;
				case PHONE:
					var phone = CallService(() => InsuredPortalService.AddOrUpdatePhone(GetPhoneObj()),
						successAction: () => _Log.Info(msg: param + " Phone Notification Completed."));
					result = phone;

					UpdateList = () =>
					{
						if (param == nameof(Save))
						{
							var item = AppValues.Instance.Subscription.FirstOrDefault.PhoneSubscriptions.Where(c => c.Id == Id).FirstOrDefault();
							var index = AppValues.Instance.Subscription.FirstOrDefault.PhoneSubscriptions.IndexOf(item);
							AppValues.Instance.Subscription.FirstOrDefault.PhoneSubscriptions[index] = phone;
						}
						else AppValues.Instance.Subscription.FirstOrDefault.PhoneSubscriptions.Add(phone);
					};
					break;
				default:
					Tools.DisplayAlertError($"{Tools.Translate("L_Something_went_wrong_while_trying_to_update")} {Title}", null, null, _Log, nameof(UpdateNotifications), "Something went wrong, while trying to update " + Title);
					return;
			}

			// On success the cache is patched and refreshed and the page is popped. Only "Save"
			// also shows a confirmation.
			if (result != null)
			{
				UpdateList?.Invoke();
				AppValues.Instance.UpdateSubscriptions();

				CurrentPage.Navigation.TryPopPage(false);
				if (param == nameof(Save))
					Tools.DisplayAlert(Tools.Translate("L_Successfully_updated"));
			}
		}
	}

	/// <summary>
	/// The app language is stored in Preferences under the Language user preference and defaults to
	/// "en".
	/// </summary>
	public class LanguageVM : BaseViewModel, IChildViewModel<SettingsVM>
	{
		public SettingsVM ParentVM { get; set; }
		public string SelectedLanguage
		{
			get => Preferences.Get(Enums.UserPreferences.Language.ToString(), "en");
			set
			{
				// A different value starts SetLanguage without awaiting it. Since the getter still
				// reads the stored language, the Notify below makes a bound control snap back
				// until the user confirms. An equal value is just written again.
				if (SelectedLanguage != value)
					SetLanguage(value);
				else
					Preferences.Set(Enums.UserPreferences.Language.ToString(), value);
				Notify(nameof(SelectedLanguage));
			}
		}
		async Task SetLanguage(string value)
		{
			var valueName = Tools.Translate("L_" + value);
			var changeTo = Tools.Translate("L_Change_to") + " " + valueName;
			// DisplayActionSheet returns the chosen button's text, so Cancel or dismissing the
			// sheet gives false.
			bool answer = await Tools.DisplayActionSheet($"{Tools.Translate("L_Would_you_change_App_language")} {valueName}?", "L_Cancel", changeTo) == changeTo;
			if (answer)
			{
				// On confirmation the translator switches first, then the preference is saved and
				// both this view model and AppValues raise notifications so bound text refreshes.
				Translator.Instance.Update(value);
				Preferences.Set(Enums.UserPreferences.Language.ToString(), value);
				Notify(nameof(SelectedLanguage));
				AppValues.Instance.Notify();
			}
		}

	}
}
