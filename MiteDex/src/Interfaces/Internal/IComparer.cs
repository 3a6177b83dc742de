/*
 * A list item that can tell whether it is the same object as a given DetailNotificationsVM.
 */
using MiteDex.ViewModels.Menu.Settings;

namespace MiteDex.Interfaces.Internal
{
    public interface IComparer : IListItem
    {
        bool IsSameObject(DetailNotificationsVM detailNotificationsVM);
    }
}
