/*
 * Builds the app's pages and content views from enum values and keeps some of them in two
 * dictionaries so later requests get the same instance. GetContentView and GetPage first return a
 * cached entry if one exists; otherwise a switch constructs the element and stores it only for
 * some cases, so other cases yield a new instance on every call. Construction failures and unknown
 * enum values become an error alert and a null return. Remove and ClearAll drop cache entries so
 * the next request builds a fresh instance.
 */
using MiteDex.Enums;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using MiteDex.Views;
using MiteDex.Views.InitialPages;
using MiteDex.Views.Misc;
using MiteDex.Views.MenuPages;
using MiteDex.Views.MenuPages.Settings;
using MiteDex.Views.TabBilling;
using MiteDex.Views.TabClaims;
using MiteDex.Views.TabDetails;
using MiteDex.Views.UserControls.ContentViews.Claims;
using MiteDex.Views.UserControls.ContentViews.Menu;
using MiteDex.Views.UserControls.ContentViews.Payment;
using MiteDex.Views.UserControls.ContentViews.Tabs;
using MiteDex.Views.UserControls.ContentViews.TabsiOS;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace MiteDex.Helper
{
    public class PageFactory
    {
        #region Fields

        private static readonly ILog _Log = LoggerService.GetLog(nameof(PageFactory));

        /// <summary>
        /// Cache of content views by kind, filled only by the switch cases that store into it and
        /// emptied by Remove or ClearAll; a cached view keeps its state between uses.
        /// </summary>
        private Dictionary<ContentViews, ContentView> _contentViews =
            new Dictionary<ContentViews, ContentView>();

        /// <summary>
        /// Cache of pages by kind, with the same rules; where a page is wrapped in a navigation
        /// page, the wrapper is what gets cached.
        /// </summary>
        private Dictionary<NavPages, Page> _pages = new Dictionary<NavPages, Page>();
        #endregion

        #region Public Methods

        /// <summary>
        /// Empties both caches so every later Get call constructs new instances; objects already
        /// handed out stay alive wherever they are still referenced.
        /// </summary>
        public void ClearAll()
        {
            _contentViews.Clear();
            _pages.Clear();
        }

        public ContentView GetContentView(ContentViews contentView)
        {
            // A cache hit returns before the switch, so a cached element is never rebuilt while
            // its entry exists.
            if (_contentViews.TryGetValue(contentView, out ContentView element))
                return element;

            ContentView contentViewElement;
            try
            {
                switch (contentView)
                {
                    // Home, Details, Billing and Claims are never stored, so each request builds a
                    // new view.
                    case ContentViews.Home:
                        contentViewElement = new HomeView();
                        break;
                    case ContentViews.ContactUs:
                        // Cached cases store first and read back from the dictionary, so the
                        // returned view and the cached one are the same instance.
                        _contentViews[contentView] = new ContactUsView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.Account:
                        _contentViews[contentView] = new AccountView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.Settings:
                        _contentViews[contentView] = new SettingsView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.NewRelease:
                        _contentViews[contentView] = new NewReleaseView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.ClaimSubmissionConfirmation:
                        _contentViews[contentView] = new ClaimSubmissionConfirmationView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.Vehicle:
                        _contentViews[contentView] = new VehicleView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    // Witness, Injury and Person each create their own PersonView under their own
                    // key, giving three separate instances that do not share state.
                    case ContentViews.Witness:
                        _contentViews[contentView] = new PersonView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.Injury:
                        _contentViews[contentView] = new PersonView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.Person:
                        _contentViews[contentView] = new PersonView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.Driver:
                        _contentViews[contentView] = new DriverView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.Passenger:
                        _contentViews[contentView] = new PassengerView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.VehicleDriverPassenger:
                        _contentViews[contentView] = new VehicleDriverPassengerView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.PaymentConfirmation:
                        _contentViews[contentView] = new PaymentConfirmationView();
                        contentViewElement = _contentViews[contentView];
                        break;
                    case ContentViews.Details:                        
                        // Any platform other than iOS gets the Tabs variant, and iOS gets the
                        // TabsiOS variant of the same view name; neither is cached.
                        if (Device.RuntimePlatform != Device.iOS)
                            contentViewElement = new Views.UserControls.ContentViews.Tabs.Details();
                        else
                            contentViewElement = new Views.UserControls.ContentViews.TabsiOS.Details();
                        break;
                    case ContentViews.Billing:
                        if (Device.RuntimePlatform != Device.iOS)
                            contentViewElement = new Views.UserControls.ContentViews.Tabs.Billing();
                        else
                            contentViewElement = new Views.UserControls.ContentViews.TabsiOS.Billing();
                        break;
                    case ContentViews.Claims:
                        contentViewElement = new Claims();
                        break;
                    default:
                        // Thrown only to reach the catch below, which shows the alert and returns
                        // null, so callers must check for null.
                        throw new NotImplementedException($"content view doesn't exist.");
                }
            }
            catch (Exception e)
            {
                // A throwing constructor leaves no cache entry because the assignment never
                // completes, so the next request tries again.
                Tools.DisplayAlertError($"Something went wrong while opening '{contentView}'. Please try later.", null, e,
                    _Log);
                return null;
            }

            return contentViewElement;
        }

        /// <summary>
        /// Defaults to NavPages.NULL, which has no case: a call without an argument falls to the
        /// default branch and returns null after the error alert. The caller's member name goes
        /// into the logged detail.
        /// </summary>
        public Page GetPage(NavPages page = NavPages.NULL, [CallerMemberName] string caller = null)
        {
            if (_pages.TryGetValue(page, out Page element))
                return element;

            Page pageElement;
            try
            {
                switch (page)
                {
                    // LoginPage and MasterPage get a new navigation wrapper on every call and are
                    // never cached.
                    case NavPages.LoginPage:
                        pageElement = Tools.MakeNavigationPage(new LoginPage());
                        break;
                    case NavPages.MasterPage:
                        pageElement = Tools.MakeNavigationPage(new MasterPage());
                        break;
                    case NavPages.RegistrationPage:
                        pageElement = new RegistrationPage();
                        break;
                    case NavPages.ResetPasswordPage:
                        pageElement = new ResetPasswordPage();
                        break;
                    case NavPages.Agent:
                        _pages[page] = new AgentPage();
                        pageElement = _pages[page];
                        break;
                    case NavPages.IDCardPage:
                        pageElement = new IDCardPage();
                        break;
                    case NavPages.Vehicle_Driver_InfoPage:
                        _pages[page] = new Vehicle_Driver_InfoPage();
                        pageElement = _pages[page];
                        break;
                    case NavPages.ConfirmationPage:
                        pageElement = new ConfirmationPage();
                        break;
                    case NavPages.NewClaimPage:
                        pageElement = new NewClaimPage();
                        break;
                    case NavPages.ImageViewPage:
                        _pages[page] = new ImageViewPage();
                        pageElement = _pages[page];
                        break;
                    case NavPages.DetailPage:
                        // DetailPage and OtherDetailPage each cache their own wrapper around a
                        // separate DetailPage, so the two keys never share an instance; ListPage
                        // and OtherListPage follow the same pattern without a wrapper.
                        _pages[page] = Tools.MakeNavigationPage(new DetailPage());
                        pageElement = _pages[page];
                        break;
                    case NavPages.OtherDetailPage:
                        _pages[page] = Tools.MakeNavigationPage(new DetailPage());
                        pageElement = _pages[page];
                        break;
                    case NavPages.OtherListPage:
                        _pages[page] = new ListPage();
                        pageElement = _pages[page];
                        break;
                    case NavPages.ListPage:
                        _pages[page] = new ListPage();
                        pageElement = _pages[page];
                        break;
                    case NavPages.PaymentPage:
                        pageElement = new PaymentPage();
                        break;
                    case NavPages.NotificationsPage:
                        pageElement = new NotificationsPage();
                        break;
                    case NavPages.DetailNotificationsPage:
                        pageElement = new DetailNotificationsPage();
                        break;
                    case NavPages.PolicyCarouselPage:
                        pageElement = new PolicyCarouselPage();
                        break;
                    case NavPages.MultiplePoliciesPage:
                        _pages[page] = new MultiplePoliciesPage();
                        pageElement = _pages[page];
                        break;
                    case NavPages.AddPolicyPage:
                        pageElement = new AddPolicyPage();
                        break;
                    default:
                        throw new NotImplementedException($"page doesn't exist.");
                }
            }
            catch (Exception e)
            {
                // The user sees a generic text, while the page kind and the caller are passed
                // separately as detail for the log.
                Tools.DisplayAlertError("Something went wrong while opening the page. Please try later.",
                    $"page: {page}; Last call: {caller}", e, _Log);
                return null;
            }

            return pageElement;
        }

        /// <summary>
        /// Drops each given page kind from the cache so the next GetPage builds it again;
        /// Dictionary.Remove skips kinds that are not cached without error.
        /// </summary>
        public void Remove(params NavPages[] navPages)
        {
            // Any exception, such as from a null array, is logged as a warning instead of reaching
            // the caller.
            try
            {
                foreach (NavPages navPage in navPages)
                {
                    if (_pages.TryGetValue(navPage, out Page element))
                        element = null;
                    _pages.Remove(navPage);
                   
                }
            }
            catch (Exception e)
            {
                _Log.Warn("Remove page failed.", null, null, e);
            }
        }

        /// <summary>
        /// Same cache removal for content views, but without a try/catch, so an exception here
        /// reaches the caller.
        /// </summary>
        public void Remove(params ContentViews[] contentViews)
        {
            foreach (ContentViews contentView in contentViews)
            {
                if (_contentViews.TryGetValue(contentView, out ContentView element))
                    element = null;
                _contentViews.Remove(contentView);
            }
        }
        #endregion
    }
}
