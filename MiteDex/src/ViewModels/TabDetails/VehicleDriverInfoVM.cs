/*
 * Exposes one list item to the view through the base class Get/Set property accessors.
 */
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;

namespace MiteDex.ViewModels.TabDetails
{
    public class VehicleDriverInfoVM : BaseViewModel
    {
        public IListItem ListItem { get => Get<IListItem>(); set => Set(value); }
    }
}
