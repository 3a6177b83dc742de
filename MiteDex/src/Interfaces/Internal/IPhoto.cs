/*
 * Lets any photo-holding type expose a settable Xamarin.Forms ImageSource.
 */
using Xamarin.Forms;

namespace MiteDex.Interfaces.Internal
{
    public interface IPhoto
    {
        ImageSource Image { get; set; }
    }
}
