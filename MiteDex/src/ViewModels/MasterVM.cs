/*
 * Holds the master shell's state: which menu content view is selected, whether the timeline is
 * expanded, whether the title shows, and the current content page's navigation. Selecting a menu
 * view sets ExpandTimeline to true only for Home. It creates its own MenuVM and passes itself in
 * as that menu's parent.
 */
using Xamarin.Forms;

using MiteDex.Helper;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Services;
using MiteDex.Interfaces.Internal;
using MiteDex.ViewModels.UserControls;
using MiteDex.Enums;
using MiteDex.Helper.TriggerActions;
using MiteDex.Views.MenuPages;

using static MiteDex.Helper.Tools;
using static MiteDex.Helper.MarkupExtensions.AppValues;
using MiteDex.ViewModels.UserControls.Menu;

namespace MiteDex.ViewModels
{
    public class MasterVM : FormVM
    {
        public ContentViews CurrentSelectedMenu
        {
            get => Get(ContentViews.Home);
            set
            {
                // ExpandTimeline is only recomputed when Set reports a change, so setting the same
                // view again leaves it as it was.
                if (Set(value))
                    ExpandTimeline = value == ContentViews.Home;
            }
        }

        public bool ExpandTimeline
        {
            get => Get(true);
            set => Set(value);
        }

        public MenuVM MenuVM { get; set; }

        public INavigation CurrentContentPageNavigation { get; set; }

        public bool Title
        {
            get => Get(true);
            set => Set(value);
        }

        public MasterVM()
        {
            MenuVM = new MenuVM { ParentVM = this };
        }

        /// <summary>
        /// Raises a change for CurrentSelectedMenu without changing it, so bindings read the
        /// current selection again.
        /// </summary>
        public void Notify() => Notify(nameof(CurrentSelectedMenu));
    }
}
