/*
 * A routing effect that the platform resolves under the id "Falcon.PickerDoneButton".
 */
using Xamarin.Forms;

namespace MiteDex.Helper.Effects
{
    public class PickerDoneButton : RoutingEffect
    {
        public PickerDoneButton() : base("Falcon."+nameof(PickerDoneButton)) { }
    }
}
