/*
 * Static helpers shared across the app: extension methods for conversion, JSON, dialogs and
 * navigation, logout handling, and cached lookups of ID card and declaration documents from the
 * current policy. Most UI work goes through TryInvokeOnMainThreadAsync or MainThread, so callers
 * on any thread can show alerts or change pages. The two document caches are filled lazily from
 * AppValues.Instance.PolicyDetails on the first call that finds documents. ClearStaticFields
 * empties them and LogoutSession calls it, so a later login rebuilds them. TryPopPage keeps a
 * shared _pop flag so that only one pop runs at a time.
 */
using MiteDex.Enums;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Services;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MiteDex.Helper
{
	public static class Tools
	{
		/// <summary>
		/// Fixed en-US culture, so number formatting and parsing give a dot decimal separator
		/// whatever the device culture.
		/// </summary>
		public static readonly CultureInfo EnCultureInfo = new CultureInfo("en-US");
		private static readonly ILog _Log = LoggerService.GetLog("Tools");
		private static readonly Random Rand = new Random();
		/// <summary>
		/// Cache built by GetIdCardFormIds; it is filled only while empty and reset by
		/// ClearStaticFields.
		/// </summary>
		private static List<IdCard> _idCardFormIds = new List<IdCard>();
		/// <summary>
		/// Cache built by GetDeclarationFormIds, keyed by document FormId; it is filled only while
		/// empty and reset by ClearStaticFields.
		/// </summary>
		private static Dictionary<int, string> _policyDeclarationFormIds = new Dictionary<int, string>();
		/// <summary>
		/// Gate for TryPopPage: false while a pop is in progress, so overlapping calls return
		/// without popping.
		/// </summary>
		private static bool _pop = true;

		public static AppResource<Color> AppColor { get; set; } = new AppResource<Color>();

		public static AppResource<double> Appdouble { get; set; } = new AppResource<double>();

		public static AppResource<int> AppInt { get; set; } = new AppResource<int>();

		public static AppResource<bool> AppResource { get; set; } = new AppResource();

		public static AppResource<string> AppString { get; set; } = new AppResource<string>();

		public static AppResource<Thickness> AppThickness { get; set; } = new AppResource<Thickness>();

		public static UIBackDoor.BackDoor BackDoor { get; set; } = new UIBackDoor.BackDoor();

		public static Dictionary<string, string> CrashProperties { get; set; } = new Dictionary<string, string>();

		public static string EventRec { get; set; } = string.Empty;

		public static PageFactory PageFactory { get; set; } = new PageFactory();

		public const string IDCARDERROR = "ICError";

		public static bool IsAndroid => Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.Android;

		/// <summary>
		/// Navigation of the top page on the root NavigationPage's stack; null when MainPage is not
		/// a NavigationPage or the stack is empty.
		/// </summary>
		public static INavigation LastNavigationPage => (Application.Current.MainPage as NavigationPage)
			?.Navigation.NavigationStack.LastOrDefault()?.Navigation;

		/// <summary>
		/// Builds 32 hex characters, which Guid.Parse accepts: 8 from Rand.Next() padded by X8, 4
		/// from Rand.Next(65535), then 20 decimal digits from the clock format (4 fraction digits,
		/// seconds, literal 00, year, month, day, hour, minute).
		/// </summary>
		public static Guid NewGuid => Guid.Parse($"{Rand.Next():X8}{Rand.Next(65535):X4}{DateTime.Now:ffffss00yyyyMMddHHmm}");

		public const string NOTACTIVE = "Alert";

		public static string PDFFileName { get; set; }

		public static string PDFUri { get; private set; }

		public const string SERVICE_ERROR = "L_Error_Service_not_responding";

		public static double SmallFont { get; set; }

		/// <summary>
		/// Replaces everything in the nested MergedDictionaries of the app-level merged dictionary
		/// at index with this one dictionary; ElementAt throws before any UI work if index is out
		/// of range.
		/// </summary>
		public static void AddAsMergedDictionary(this ResourceDictionary resourceDictionary, int index)
		{
			var listDictionary = Application.Current.Resources.MergedDictionaries.ElementAt(index).MergedDictionaries;

			TryInvokeOnMainThreadAsync(() =>
			{
				listDictionary.Clear();
				listDictionary.Add(resourceDictionary);
			}, caller: nameof(AddAsMergedDictionary));
		}

		public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
		{
			// A null items does nothing; each item is added one at a time, so CollectionChanged
			// fires per item.
			items?.ToList().ForEach(collection.Add);
		}

		/// <summary>
		/// Asks the user only when the current status is not Granted; the returned status is
		/// whatever the request ends with.
		/// </summary>
		public static async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(this T permission)
			where T : Permissions.BasePermission
		{
			var status = await permission.CheckStatusAsync();

			if (status != PermissionStatus.Granted)
			{
				status = await permission.RequestAsync();
			}

			return status;
		}

		public static void ClearStaticFields()
		{
			_idCardFormIds?.Clear();
			_policyDeclarationFormIds?.Clear();
		}

		/// <summary>
		/// Deep copy by a Json.NET round trip, so only members that Json.NET serializes are carried
		/// over; null gives null.
		/// </summary>
		public static T Clone<T>(this T @this)
			where T : class
		{
			if (@this == null)
			{
				return default;
			}

			var serializeObject = JsonConvert.SerializeObject(@this);
			return JsonConvert.DeserializeObject<T>(serializeObject);
		}

		public static string ConvertDecimalToString(this decimal number)
		{
			// Fixed "0.00" under en-US rounds to two places with no grouping, e.g. 1234.5m gives
			// "1234.50".
			return number.ToString("0.00", EnCultureInfo).Replace(",", ".");
		}

		public static T ConvertToEnum<T>(this object o)
		{
			// Parses the object's ToString text as a name or numeric value of T; an unknown name
			// throws.
			return (T)System.Enum.Parse(typeof(T), o.ToString());
		}

		public static HttpClient CreateHeaders(this HttpClient c, string token, string apiVersion)
		{
			// Add appends, so calling this twice on one client sends each header twice.
			c.DefaultRequestHeaders.Add("Token", token);
			c.DefaultRequestHeaders.Add("Version", apiVersion);
			c.DefaultRequestHeaders.Add("Language", UserAppPreference.Language);

			return c;
		}

		public static async Task<string> DisplayActionSheet(
			string message = "",
			string cancel = "L_Cancel",
			string coloredButton = null,
			params string[] buttons)
		{
			// Only cancel is translated; message and button texts are shown as given.
			cancel = Translate(cancel);
			if (MainThread.IsMainThread)
			{
				try
				{
					// Returns the chosen button text; both paths return null if the sheet cannot
					// be shown.
					return await Application.Current.MainPage.DisplayActionSheet(message, cancel, coloredButton, buttons);
				}
				catch (Exception e)
				{
					_Log.Error($"Unable to open action sheet; In Mainthread", null, message, e, nameof(DisplayActionSheet));
					return null;
				}
			}

			return await MainThread.InvokeOnMainThreadAsync(async () =>
				{
					try
					{
						return await Application.Current.MainPage.DisplayActionSheet(message, cancel, coloredButton, buttons);
					}
					catch (Exception e)
					{
						_Log.Error("Unable to open action sheet.", null, message, e, nameof(DisplayActionSheet));
						return null;
					}
				});
		}

		public static void DisplayAlert(string message = "", string title = "L_Attention", string cancel = "L_OK",
			string logMsg = null)
		{
			// The message is shown untranslated, while title and button keys go through Translate.
			title = Translate(title);
			cancel = Translate(cancel);

			if (MainThread.IsMainThread)
			{
				try
				{
					// Not awaited: the call returns as soon as the alert is shown, not when it is
					// dismissed.
					Application.Current.MainPage.DisplayAlert(title, message, cancel);
				}
				catch (Exception e)
				{
					_Log.Error($"Unable to display alert; In Mainthread", null, logMsg, e, nameof(DisplayAlert));
				}
				return;
			}

			MainThread.InvokeOnMainThreadAsync(() =>
			{
				try
				{
					return Application.Current.MainPage.DisplayAlert(title, message, cancel);
				}
				catch (Exception e)
				{
					_Log.Error("Unable to display alert.", null, logMsg, e, nameof(DisplayAlert));
					return null;
				}
			});
		}

		public static void DisplayAlertError(string msg, string note = null, Exception ex = null, Interfaces.Internal.ILog log = null, [CallerMemberName] string caller = null, string logMsg = null)
		 {
			 // "Error!" is passed as the title and still goes through Translate in DisplayAlert,
			 // which falls back to the key text when no translation is found.
			 DisplayAlert(msg, "Error!", "L_OK");

			 log?.Error($"{note}; Last call: {caller}", null, logMsg, ex);
		 }

		public static void DoLogout(string message = "L_Securely_signed_out", string title = "L_Session_Timeout")
		{
			// Logout is skipped while the app is flagged as sleeping.
			if (AppHelper.Sleeping)
			{
				return;
			}

			// Session state is cleared first, then the login page replaces MainPage and the alert
			// shows over it on the main thread.
			LogoutSession();

			MainThread.InvokeOnMainThreadAsync(
				() =>
				{
					Application.Current.MainPage = PageFactory.GetPage(NavPages.LoginPage);
					DisplayAlert(Translate(message), Translate(title));
				});
		}

		public static ObservableCollection<T> GetAddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
		{
			items?.ToList().ForEach(collection.Add);
			return collection;
		}

		public static bool GetDeclarationFormIds(out Dictionary<int, string> dict)
		{
			// Without a policy or its documents the current cache is handed back with false.
			if (AppValues.Instance.PolicyDetails == null)
			{
				dict = _policyDeclarationFormIds;
				return false;
			}

			if ((AppValues.Instance.PolicyDetails.PolicyInstance.Documents?.Count ?? 0) == 0)
			{
				dict = _policyDeclarationFormIds;
				return false;
			}

			// The filter runs only when the cache is empty, so later calls reuse it until
			// ClearStaticFields runs.
			if (_policyDeclarationFormIds.Count == 0)
			{
				var declarationDocuments = AppValues.Instance.PolicyDetails.PolicyInstance.Documents?
					.Where(item =>
						item.Description.Contains("Declaration") ||
						item.PolicyFormNumber.Contains("-003") ||
						item.PolicyFormNumber.Contains("-100") ||
						item.PolicyFormNumber.Contains("-200"));

				foreach (var doc in declarationDocuments)
				{
					// Indexer assignment, so a repeated FormId keeps the last description instead
					// of throwing.
					_policyDeclarationFormIds[doc.FormId] = doc.Description;
				}
			}

			dict = _policyDeclarationFormIds;
			return true;
		}

		public static string GetDollarAmount(this decimal number)
		{
			// Uses the current culture, then turns a comma into a dot, e.g. 12.5m under a
			// comma-decimal culture gives "12,50" then "$12.50".
			return "$" + number.ToString("0.00").Replace(",", ".");
		}

		public static string GetEffective(this string str)
		{
			if (str == null)
			{
				return null;
			}
			// Returns the text from the first "Effective" onward, e.g. "ID Effective X" gives
			// "Effective X"; null when absent.
			int index = str.IndexOf("Effective");
			if (index == -1)
			{
				return null;
			}
			return str.Substring(index);
		}

		public static bool GetIdCardFormIds(out List<IdCard> idCards)
		{
			if (AppValues.Instance.PolicyDetails == null)
			{
				idCards = _idCardFormIds;
				return false;
			}

			if ((AppValues.Instance.PolicyDetails.PolicyInstance.Documents?.Count ?? 0) == 0)
			{
				idCards = _idCardFormIds;
				return false;
			}

			if (_idCardFormIds.Count == 0)
			{
				// This query is lazy and is enumerated again for each vehicle below.
				var idCardDocuments = AppValues.Instance.PolicyDetails.PolicyInstance.Documents?.Where(item =>
					item?.FormCategoryTypeId == 6 &&
					item.Description.Contains("Identification Card") &&
					!item.PolicyFormNumber.Contains("-004A"));

				// NonOwner policies get a single card with no Vehicle, holding every matching
				// document.
				if (AppValues.Instance.PolicyDetails.PolicyInstance.PolicyType.Name == "NonOwner")
				{
					var idCard = new IdCard();

					foreach (var doc in idCardDocuments)
					{
						idCard.FormIds[doc.FormId] = doc.Description;
					}

					_idCardFormIds.Add(idCard);
				}
				else
				{
					foreach (var vehicle in AppValues.Instance.PolicyDetails.PolicyInstance.Vehicles)
					{
						// Each vehicle gets its own card even when no document matches, in which
						// case its FormIds stays empty.
						var idCard = new IdCard { Vehicle = vehicle };

						foreach (var doc in idCardDocuments)
						{
							// A document belongs to a vehicle when its description contains "Year
							// Make Model" built from the vehicle, e.g. "Y Mk Md" for year Y, make
							// Mk and model Md.
							if (doc.Description.Contains($"{vehicle.Year} {vehicle.Make.Description} {vehicle.Model.Description}"))
							{
								idCard.FormIds[doc.FormId] = doc.Description;
							}
						}

						_idCardFormIds.Add(idCard);
					}
				}
			}

			idCards = _idCardFormIds;
			return true;
		}

		public static ImageSource GetImageFromResources(string fileName)
		{
			// Embedded resource name is MiteDex.Resources.Images. followed by fileName, looked up
			// in this assembly.
			return ImageSource.FromResource($"{nameof(MiteDex)}.Resources.Images.{fileName}",
				typeof(Tools).GetTypeInfo().Assembly);
		}

		public static IList<object> GetModelList(this IList<Interfaces.Internal.IClaimItem> collection)
		{
			var models = new List<object>();

			// Only IClaimDetail items contribute a model; other items are left out of the result.
			foreach (var item in collection)
			{
				switch (item)
				{
					case Interfaces.Internal.IClaimDetail claimDetail:
						models.Add(claimDetail.GetModel());
						break;
				}
			}
			return models;
		}

		public static T GetPageVM<T>(this Page page)
			where T : class
		{
			try
			{
				// For a NavigationPage the view model comes from the root page of its stack, not
				// the top page.
				if (page is NavigationPage)
				{
					return (T)page.Navigation.NavigationStack.FirstOrDefault().BindingContext;
				}

				return (T)page.BindingContext;
			}
			catch (Exception)
			{
				// Any failure, such as a wrong cast or an empty stack, is reported with this
				// generic message.
				throw new Exception("Unable to get the page VM.");
			}
		}

		public static bool IsValidEmail(this string emailAddress, bool displayAlert = false)
		{
			return Regex
				.Match(emailAddress, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$")
				.Success
				.With(c =>
				{
					if (!c && displayAlert)
					{
						DisplayAlert(Translate("L_Invalid_email"));
					}
				});
		}

		public static T JsonToObj<T>(this string str)
		{
			return JsonConvert.DeserializeObject<T>(str);
		}

		public static void LogoutSession()
		{
			// Clears login flags, the policy and cached pages and document lists, so the next
			// login rebuilds them.
			AppHelper.Started = false;
			SessionManager.Instance.EndTrackSession();
			AppValues.Instance.PolicyDetails = null;
			AppHelper.IsUserLoggedIn = false;
			ClearStaticFields();
			PageFactory.ClearAll();
			TriggerActions.Animation.StartAnimation = false;
		}

		public static NavigationPage MakeNavigationPage(this Page page)
		{
			return new NavigationPage(page);
		}

		public static void MakePhoneCall(string number)
		{
			TryInvokeOnMainThreadAsync(async () =>
			{
				try
				{
					// ConfigureAwait(false) may resume off the main thread, so OpenPhone marshals
					// back itself.
					if (await Application.Current.MainPage.DisplayAlert($"{Translate("L_Call")} {number}?",
						Translate("L_Sure_you_want_to_dial"),
						Translate("L_Yes"),
						Translate("L_No")).ConfigureAwait(false))
					{
						OpenPhone(number);
					}
				}
				catch (Exception e)
				{
					_Log.Error($"Phone call failed; Number: {number}", null, null, e, nameof(MakePhoneCall));
				}
			}, caller: nameof(MakePhoneCall));
		}

		public static T NonAsync<T>(this Task<T> @this)
		{
			// Blocks the calling thread until the task ends; GetResult rethrows the task's
			// exception directly rather than wrapped.
			return @this.GetAwaiter().GetResult();
		}

		public static void NonAsync(this Task @this)
		{
			@this.GetAwaiter().GetResult();
		}

		public static string ObjToJson(this object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		public static async Task OpenPlatformSpecificDocument(string title, string formId, FormVM form,
			bool isClaimsDocument = false)
		{
			// Runs on a worker thread so the service call does not block the UI; only the PDF step
			// is marshalled back.
			await Task.Run(() =>
			{
				// Returns at once while the activity indicator is active.
				if (MarkupExtensions.ActivityIndicator.Instance.IsActive)
				{
					return;
				}

				if (string.IsNullOrEmpty(formId))
				{
					_Log.Warn($"VM: {form.GetType().Name}; FormId: {formId}", null, "This document is currently unavailable.");
					DisplayAlert(Translate("L_document_unavailable"), "Unavailable");
					return;
				}
				var response = isClaimsDocument
				? form.CallService(() => FormVM.InsuredPortalService.GetClaimsDocument(formId))
				: form.CallService(() => FormVM.InsuredPortalService.GetPolicyDocument(formId));

				// A null response ends the method without any alert here.
				if (response == null)
				{
					return;
				}

				var doc = DependencyService.Get<Interfaces.External.IDocument>();

				TryInvokeOnMainThreadAsync(async () =>
				{
					try
					{
						// Slashes in the title become underscores, e.g. "Auto/ID" becomes
						// "Auto_ID"; only Android then opens the file through the Launcher.
						doc.CreatePDF(title.Replace("/", "_"), response);
						if (Device.RuntimePlatform == Device.Android)
						{
							await Launcher.OpenAsync(new OpenFileRequest
							{
								File = new ReadOnlyFile(doc.FileName)
							}).ConfigureAwait(false);
						}
					}
					catch (Exception e)
					{
						DisplayAlert(Translate("L_Error_Something_wrong_while_opening_document"));
						_Log.Error($"VM: {form.GetType().Name}; FormId: {formId}", null, "Something went wrong while opening the document, please try again.", e);
					}
				});
			});
		}

		public static async Task<bool> PerformCancel(string note = "")
		{
			return await MainThread.InvokeOnMainThreadAsync(async () =>
			{
				// True only when the user taps the "Yes, cancel" button.
				return await Application.Current.MainPage.DisplayAlert(Translate("L_Cancel_This_Action"),
					$"{Translate("L_Sure_to_cancel")} {note}",
					Translate("L_Yes_Cancel_This_Action"),
					Translate("L_Close"));
			});
        }

		public static byte[] ToByteArray(this Stream stream)
		{
			// Rewinds before copying, so the whole stream is read and it must support seeking.
			stream.Position = 0;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				stream.CopyTo(memoryStream);
				memoryStream.Position = 0;
				return memoryStream.ToArray();
			}
		}

		public static decimal ToDecimal(this string str)
		{
			// Commas become dots before parsing, e.g. "1,5" parses as 1.5; text that still fails
			// gives 0, and a null string throws at Replace.
			return !decimal.TryParse(str.Replace(",", "."), NumberStyles.Any, EnCultureInfo, out decimal result) ? decimal.Zero
				: result;
		}

		public static string Translate(this string key)
		{
			try
			{
				return Translator.Instance.GetValue(key);
			}
			catch (Exception e)
			{
				_Log.Warn($"Translate Failed for key '{key}'", ex: e);
				// Falls back to the key itself so a missing translation still shows some text.
				return key;
			}
		}

		public static string Translate(this string key, params object[] values)
		{
			// No fallback here: the translated format is filled in, e.g. "{0} items" with 3 gives
			// "3 items".
			return string.Format(Translator.Instance.GetValue(key), values);
		}

		public async static void TryPopPage(this INavigation navigation, bool isModalPage = false, [CallerMemberName] string caller = null)
		{
			if (!_pop)
			{
				return;
			}

			// Closes the gate before awaiting, so a second call during the pop returns early.
			_pop = false;
			try
			{
				if (MainThread.IsMainThread)
				{
					if (isModalPage)
					{
						await navigation.PopModalAsync().ConfigureAwait(false);
					}
					else
					{
						await navigation.PopAsync().ConfigureAwait(false);
					}

					_pop = true;
				}
				else
				{
					await MainThread.InvokeOnMainThreadAsync(() =>
					{
						// Reopens the gate so the call below passes it on the main thread, then
						// closes it again; the inner call reopens it after its pop completes.
						_pop = true;
						TryPopPage(navigation, isModalPage, caller: nameof(TryPopPage));
						_pop = false;
					}).ConfigureAwait(false);
				}
			}
			catch (Exception e)
			{
				_pop = true;
				_Log.Error($"Current navigation: {navigation}; Last call: {caller}", null, "Something went wrong while leaving the page.", e);
				DisplayAlert(Translate("L_Error_page_pop"));
			}
		}
		public async static void TryPushPage(this INavigation navigation, Page page, bool isModalPage = false, bool animation = true, [CallerMemberName] string caller = null, bool fromModal = false)
		{
			try
			{
				// The duplicate check reads the app's root NavigationPage, not the navigation
				// passed in; a MainPage that is not a NavigationPage ends in the catch below.
				var navigationStack = ((NavigationPage)Application.Current.MainPage).Navigation;
				// Pushing a page of the same type as the current top (of the modal stack when
				// fromModal) does nothing.
				if (fromModal == true ? navigationStack.ModalStack.LastOrDefault()?.GetType() == page.GetType() : navigationStack.NavigationStack.LastOrDefault().GetType() == page.GetType())
				{
					return;
				}

				if (MainThread.IsMainThread)
				{
					if (isModalPage)
					{
						await navigation.PushModalAsync(page, animation).ConfigureAwait(false);
					}
					else
					{
						await navigation.PushAsync(page, animation).ConfigureAwait(false);
					}
				}
				else
				{
					await MainThread.InvokeOnMainThreadAsync(() =>
					{
						TryPushPage(navigation, page, isModalPage, animation, caller: nameof(TryPushPage), fromModal: fromModal);
					}).ConfigureAwait(false);
				}
			}
			catch (Exception e)
			{
				_Log.Warn($"Current navigation: {navigation}; Last call: {caller}", null, "Something went wrong while pushing a page.", e);
				DisplayAlert(Translate("L_Error_page_push"));
			}
		}

		public static T With<T>(this T @this, Action<T> action)
		{
			// Runs the action for its side effect and hands back the same value, letting
			// IsValidEmail chain an alert onto its result.
			action?.Invoke(@this);
			return @this;
		}

		internal static void DisplayAlertInActive()
		{
			DisplayAlert(Translate("L_Policy_inactive"));
		}

		internal static void PageLoadError(Interfaces.Internal.ILog log, Exception ex)
		{
			DisplayAlertError(Translate("L_Error_page_load"), "While changing MainPage.", ex, log, nameof(PageLoadError), "Something went wrong while loading the page.");
		}

		/// <summary>
		/// Named as async but returns before the action runs when called off the main thread;
		/// exceptions from the action are logged and can show an alert, never reaching the caller.
		/// </summary>
		internal static void TryInvokeOnMainThreadAsync(Action action, string displayAlert = null, [CallerMemberName] string caller = null)
		{
			if (MainThread.IsMainThread)
			{
				try
				{
					action?.Invoke();
				}
				catch (Exception e)
				{
					_Log.Warn($"Parent caller: {caller}", null, displayAlert, e, nameof(TryInvokeOnMainThreadAsync));

					if (!string.IsNullOrEmpty(displayAlert))
					{
						DisplayAlert(displayAlert);
					}
				}
			}
			else
			{
				MainThread.InvokeOnMainThreadAsync(() =>
				{
					try
					{
						// Calling itself again on the main thread takes the first branch, so the
						// action runs there with the same logging.
						TryInvokeOnMainThreadAsync(action, displayAlert, caller);
					}
					catch (Exception e)
					{
						throw e;
					}
				});
			}
		}

		private static void OpenPhone(string number)
		{
			// Marshalled to the main thread because MakePhoneCall may resume off it.
			MainThread.BeginInvokeOnMainThread(() =>
			{
				try
				{
					PhoneDialer.Open(number);
				}
				catch (ArgumentNullException)
				{
					// The second argument is a title key, which DisplayAlert translates.
					DisplayAlert(Translate("L_Error_Empty_phone_num"), "L_Empty_Number");
				}
				catch (FeatureNotSupportedException)
				{
					DisplayAlert(Translate("L_Error_Phone_call_on_device"), "L_Not_Supported");
				}
				catch (Exception)
				{
					DisplayAlert(Translate("L_Something_went_wrong"));
				}
			});
		}
	}
}
