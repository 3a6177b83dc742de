/*
 * Picks horizontal or vertical layout, each with a fill variant; VisibilityConverter tests three
 * of these.
 */
namespace MiteDex.Enums
{
    public enum LayoutType
    {
        Horizontal,
        Vertical,
        HorizontalFill,
        VerticalFill
    }
}
