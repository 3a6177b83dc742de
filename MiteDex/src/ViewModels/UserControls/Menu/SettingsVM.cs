/*
 * Settings screen state: a biometrics switch backed by device Preferences, the detected biometric
 * type, an expand flag and a nested LanguageVM. Changing the biometrics switch needs a successful
 * biometric authentication before the preference is written. Navigation first loads notification
 * settings through the parent MasterVM on a background task and navigates only when they arrive.
 * The menu calls Refresh each time this view is opened.
 */
using MiteDex.Enums;
using MiteDex.Models.InsuredPortal;
using MiteDex.Interfaces.Internal;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Services;
using MiteDex.ViewModels.Menu.Settings;

using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Essentials;

using static MiteDex.Helper.Tools;
using static MiteDex.Helper.MarkupExtensions.AppValues;
using Newtonsoft.Json;
using System;
using MiteDex.Helper.TriggerActions;

namespace MiteDex.ViewModels.UserControls.Menu
{
    public class SettingsVM : BaseViewModel, IChildViewModel<MasterVM>, IRefresher
    {
        static readonly ILog _Log = LoggerService.GetLog(nameof(SettingsVM));

        public bool EnableBiometrics
        {
            // Read straight from Preferences, with false when nothing is stored.
            get => Preferences.Get(UserPreferences.EnableBiometrics.ToString(), false);
            set
            {
                // A change is not stored here, only in the callback after authentication; setting
                // the current value again writes it along with the BiometricsType string.
                if (EnableBiometrics != value)
                {
                    DependencyService.Get<Interfaces.External.IBiometrics>().Authenticate(() => SetBiometricPreference(value), Tools.Translate("L_Please_authenticate"));
                }
                else
                {
                    Preferences.Set(UserPreferences.EnableBiometrics.ToString(), value);
                    Preferences.Set(UserPreferences.BiometricType.ToString(), BiometricsType);
                }
                // Notifies at once even when nothing was stored, so a bound switch shows the
                // stored value again until the callback notifies after a successful write.
                Notify(nameof(EnableBiometrics));
            }
        }
        public async Task SetBiometricPreference(bool value)
        {
            // The rest runs after an awaited 1 ms delay, on whatever thread the continuation
            // resumes on.
            await Task.Delay(1).ConfigureAwait(false);
            Preferences.Set(UserPreferences.EnableBiometrics.ToString(), value);
            Notify(nameof(EnableBiometrics));
        }

        private AuthenticationTypes currentBiometricsType;
        public string BiometricsType
        {
            get => Get(string.Empty);
            set => Set(value);
        }

        public bool IsExpanded
        {
            get => Get(false);
            set => Set(value);
        }

        public LanguageVM LanguageVM { get; set; }

        public MasterVM ParentVM { get; set; }

        public SettingsVM()
        {
            // BiometricsType stays empty when the device reports None.
            currentBiometricsType = DependencyService.Get<Interfaces.External.IBiometrics>().GetAuthenticationType();

            if (currentBiometricsType != AuthenticationTypes.None)
            {
                BiometricsType = currentBiometricsType.ToString();
            }
            LanguageVM = new LanguageVM { ParentVM = this };
        }

        public override void NavigateAction(NavPages navPage)
        {
            // Fire-and-forget: the service call runs off the UI thread, and the caller never
            // observes the task's outcome or exceptions.
            Task.Run(() => GetNotifications(navPage));
        }

        void GetNotifications(NavPages navPage)
        {
            var notifications = ParentVM.CallService(() => FormVM.InsuredPortalService.GetNotificationSettings());

            // A null result means the navigation is silently skipped.
            if (notifications != null)
            {
                try
                {
                    AppValues.Instance.Update(notifications);
                    base.NavigateAction(navPage);

                }
                catch (Exception exc)
                {
                    _Log.Error("Notifications", notifications, null, exc, nameof(GetNotifications));
                    throw exc;
                }
            }
        }

        //this is used to refresh the list view when visited from menu
        public void Refresh()
        {
            // Setting true and then false gives two changes and leaves the view collapsed.
            IsExpanded = true;
            IsExpanded = false;
        }
    }
}
