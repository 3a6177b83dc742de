/*
 * Platform contract that opens a Xamarin.Forms Picker, given a cancel string.
 */
using Xamarin.Forms;

namespace MiteDex.Interfaces.External
{
    public interface IEffects
    {
        void OpenPicker(Picker picker, string cancel);
    }
}
