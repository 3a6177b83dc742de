/*
 * Lists the eight directions a gradient's colours can run: the four sides and the four corners.
 */
using Xamarin.Forms.Xaml;

namespace MiteDex.Enums
{
    public enum GradientColorStackMode
    {
        ToRight,
        ToLeft,
        ToTop,
        ToBottom,
        ToTopLeft,
        ToTopRight,
        ToBottomLeft,
        ToBottomRight
    }
}
