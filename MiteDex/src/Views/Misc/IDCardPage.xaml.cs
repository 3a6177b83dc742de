/*
 * Shows an ID card page and, when the first ID card returned by Tools has more than one form id,
 * adds toolbar controls for switching between effective dates. On Android each form id becomes its
 * own secondary toolbar item. On other platforms a single dots icon opens an action sheet instead.
 * Both paths hand the view model an "Effective ..." label. formIds is filled during construction
 * and read later by the action-sheet handler.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.ViewModels.Misc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.Misc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDCardPage : ContentPage
    {
        public IDCardVM VM;
        private Dictionary<int, string> formIds;
        private static readonly MiteDex.Interfaces.Internal.ILog _Log = MiteDex.Services.LoggerService.GetLog("IDCardPage");

        public IDCardPage()
        {
            InitializeComponent();
            // The view model comes from the BindingContext set in XAML, so this cast only works
            // after InitializeComponent has run.
            VM = (IDCardVM)BindingContext;

            SetUpToolbarItems();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _Log.Info("Opened ID Card");
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true cancels back navigation, so the back button is ignored while the
            // activity indicator is active.
            return Helper.MarkupExtensions.ActivityIndicator.Instance.IsActive;
        }

        private void OnItemClickedDroid(object sender, EventArgs e)
        {
            var toolbarItem = (ToolbarItem) sender;
            // The item text is the label from GetEffective, so the view model receives the same
            // string shown in the menu.
            VM.UpdateIdCard(toolbarItem.Text);
        }
        
        private async void OnItemClickediOS(object sender, EventArgs e)
        {
            string action = await DisplayActionSheet(  
                "Effective Dates?",  
                "Cancel", null,  
                formIds.Select(c => Tools.GetEffective(c.Value).Replace("Effective ", "")).ToArray());
            // A dismissed sheet can yield null, and choosing Cancel returns "Cancel"; either way
            // nothing is updated.
            if (string.IsNullOrEmpty(action) || action == "Cancel")
                return;
            VM.UpdateIdCard("Effective " + action);
        }

        private void SetUpToolbarItems()
        {
            if (Tools.GetIdCardFormIds(out var idCards))
            {
                // Only the first card's form ids are used; formIds stays null if there is no card.
                formIds = idCards.FirstOrDefault()?.FormIds;

                // With a null formIds the comparison is false, so a missing list or a single form
                // adds no toolbar items.
                if (formIds?.Count > 1)
                {
                    if (Tools.IsAndroid)
                    {
                        foreach (var formId in formIds)
                        {
                            var toolbarItem = new ToolbarItem
                            {
                                Text = Tools.GetEffective(formId.Value),
                                Order = ToolbarItemOrder.Secondary
                            };
                            
                            toolbarItem.Clicked += OnItemClickedDroid;
                            ToolbarItems.Add(toolbarItem);
                        }
                    }
                    else
                    {
                        var item = new ToolbarItem
                        {
                            Priority = 1,
                            Order = ToolbarItemOrder.Primary,
                            IconImageSource = new FontImageSource
                            {
                                Glyph = Icomoon.dots,
                                FontFamily = "Icomoon",
                                Size = Tools.Appdouble["Font_Medium"]
                            }
                        };
                       
                        
                        item.Clicked += OnItemClickediOS;
                        ToolbarItems.Add(item);
                    }
                }
            }
        }
    }
}
