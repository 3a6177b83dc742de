/*
 * Side-menu logic for the master shell. GenericAction gets the tapped menu entry and does one of
 * three things: toggles the menu, switches the master's selected content view, or pushes the
 * multiple-policies page. Logout goes through GenericActionAsync. It asks the user to confirm,
 * calls the logout service through the parent, and replaces the app's main page with the login
 * page on the main thread. ParentVM must be set before any action; MasterVM sets it when it
 * creates this instance.
 */
using MiteDex.Enums;
using MiteDex.Models.InsuredPortal;
using MiteDex.Interfaces.Internal;
using MiteDex.Helper;
using MiteDex.Services;

using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Essentials;

using static MiteDex.Helper.Tools;
using static MiteDex.Helper.MarkupExtensions.AppValues;
using Newtonsoft.Json;
using System;
using MiteDex.Helper.TriggerActions;
using MiteDex.Views.MenuPages;

namespace MiteDex.ViewModels.UserControls.Menu
{
    public class MenuVM : BaseViewModel, IChildViewModel<MasterVM>
    {
        static readonly ILog _Log = LoggerService.GetLog(nameof(MenuVM));
        /// <summary>
        /// Whether the side menu is shown; most menu selections toggle it.
        /// </summary>
        public bool IsOpened
        {
            get => Get(false);
            set => Set(value);
        }

        public MasterVM ParentVM { get; set; }
        public override void GenericAction(object obj)
        {
            if (obj is ContentViews view)
            {
                // Every view tap shows the title again; only the MultiplePolicies branch turns it
                // off.
                ParentVM.Title = true;
                //same view menu : open/close
                if (ParentVM.CurrentSelectedMenu == view)
                {
                    IsOpened = !IsOpened;
                    return;
                }

                switch (view)
                {
                    //(null case)
                    case ContentViews.NULL:
                        // The NULL entry switches the shared animation flag on and never back off,
                        // then toggles the menu.
                        if (!Helper.TriggerActions.Animation.StartAnimation)
                            Helper.TriggerActions.Animation.StartAnimation = true;
                        IsOpened = !IsOpened;
                        break;
                    case ContentViews.ContactUs:
                    case ContentViews.Account:
                    case ContentViews.Settings:
                        // The factory view, its content or its context may be null; then context
                        // is null and neither check below matches.
                        var context = Tools.PageFactory.GetContentView(view)?.Content?.BindingContext;

                        ParentVM.CurrentSelectedMenu = view;
                        IsOpened = !IsOpened;

                        // A parent is only assigned when none is set, so an existing parent is
                        // kept.
                        if (context is IChildViewModel<MasterVM> child)
                            //setting parent (if null)
                            if (child.ParentVM == null)
                                child.ParentVM = ParentVM;

                        // Views that can refresh, such as the settings view, reset their state
                        // each time they are opened from the menu.
                        if (context is IRefresher refresher)
                        {
                            refresher.Refresh();
                        }
                        break;
                    case ContentViews.Home:
                    case ContentViews.NewRelease:
                        ParentVM.CurrentSelectedMenu = view;
                        IsOpened = !IsOpened;
                        break;
                    case ContentViews.MultiplePolicies:
                        // The selected view and the menu state are left unchanged. The page is
                        // pushed on the current content page's navigation and the title is hidden.
                        if (Tools.PageFactory.GetPage(NavPages.MultiplePoliciesPage) is MultiplePoliciesPage multiplePoliciesPage)
                        {
                            multiplePoliciesPage.VM.ParentVM = ParentVM;
                            Tools.TryPushPage(ParentVM.CurrentContentPageNavigation, multiplePoliciesPage);
                            ParentVM.Title = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Only Logout is supported; any other value throws NotImplementedException.
        /// </summary>
        public override async Task GenericActionAsync(object obj)
        {
            switch (obj)
            {
                //Log Out will trigger the app to exit the protected area
                case ContentViews.Logout:
                    await LogoutAction();
                    break;
                default:
                    throw new NotImplementedException($"Please implement case '{obj}' in 'GenericActionAsync'.");
            }
        }

        public override void StringAction(string str)
        {
            switch(str)
            {
                // A tap on the layout closes the menu if it is open.
                case "LayoutTapped":
                    if (IsOpened)
                        IsOpened = false;
                    break;
            }
        }

        async Task LogoutAction()
        {
            // ConfigureAwait(false) lets the code after this run off the UI thread, which is why
            // the page swap below goes through InvokeOnMainThreadAsync. Answering "No" returns
            // without changes.
            if (!await CurrentPage.DisplayAlert(Tools.Translate("L_Log_Out"), Tools.Translate("L_sure_log_out"), Tools.Translate("L_Yes"), Tools.Translate("L_No")).ConfigureAwait(false))
                return;

            // If the service call does not report success, the session stays and the user remains
            // on the current page.
            var logout = ParentVM.CallService(() => FormVM.InsuredPortalService.LogoutUser());

            if (logout)
            {
                // The local session is cleared before the login page replaces the main page.
                LogoutSession();
                await MainThread.InvokeOnMainThreadAsync(() => {
                    try
                    {
                        App.Current.MainPage = Tools.PageFactory.GetPage(NavPages.LoginPage);
                    }
                    catch (Exception ex)
                    {
                        // A failure while building or setting the login page is logged instead of
                        // propagated.
                        PageLoadError(_Log, ex);
                    }
                });
            }
        }
    }
}
