/*
 * Drives a three-tab policy carousel with Details, Billing and Claims tabs. It builds each tab
 * view once through the page factory, keeps the visible view in CurrentItem and the tab key in
 * CurrentTab. StringAction switches both the tab and the view. GenericAction only renames
 * CurrentTab from a view's type. The Details and Billing view models get this instance as parent
 * so they can call OpenDocument.
 */
using MiteDex.Enums;
using MiteDex.Helper;
using MiteDex.Helper.TriggerActions;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Services;
using MiteDex.ViewModels.UserControls;
using MiteDex.ViewModels.UserControls.Tabs;
using MiteDex.Views.MenuPages;
using MiteDex.Views.TabDetails;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using static MiteDex.Helper.Tools;

namespace MiteDex.ViewModels
{
    public class PolicyCarouselVM : FormVM
    {
        public ContentView CurrentItem
        {
            get => Get<ContentView>();
            set => Set(value);
        }

        public string CurrentTab
        {
            get => Get("Details");
            set => Set(value);
        }

        public List<ContentView> Tabs { get; set; }

        public PolicyCarouselVM()
        {
            // StringAction indexes this list by position, so Details must stay at 0, Billing at 1
            // and Claims at 2; only the first two get a parent.
            Tabs = new List<ContentView>
            {
                Tools.PageFactory.GetContentView(ContentViews.Details).With(c => SetParentVM(c)),
                Tools.PageFactory.GetContentView(ContentViews.Billing).With(c => SetParentVM(c)),
                Tools.PageFactory.GetContentView(ContentViews.Claims),
            };

            // Starts on the Details view, matching CurrentTab's default of "Details".
            CurrentItem = Tabs[0];
        }

        public override void GenericAction(object obj)
        {
            // CurrentTab takes the view's class name rather than a key like "Details", and
            // CurrentItem is left unchanged.
            if (obj is ContentView c)
                CurrentTab = c.GetType().Name;
        }

        public void OpenDocument(string title, int? formId)
        {
            // A null formId is passed on as a null id string.
            OpenPlatformSpecificDocument(title, formId?.ToString(), this);
        }

        public override void StringAction(string str)
        {
            CurrentTab = str;
            // An unknown string still sets CurrentTab but leaves CurrentItem on the previous view.
            switch (str)
            {
                case "Details":
                    CurrentItem = Tabs[0];
                    break;
                case "Billing":
                    CurrentItem = Tabs[1];
                    break;
                case "Claims":
                    CurrentItem = Tabs[2];
                    break;
            }
        }

        /// <summary>
        /// Precondition: the view's BindingContext must implement
        /// IChildViewModel&lt;PolicyCarouselVM&gt;; otherwise the as-cast yields null and the
        /// assignment throws NullReferenceException.
        /// </summary>
        void SetParentVM(ContentView contentView)
        {
            (contentView.Content.BindingContext as Interfaces.Internal.IChildViewModel<PolicyCarouselVM>).ParentVM = this;
        }
    }
}
