/*
 * Gives picker entries a read-only display name and icon string.
 */
namespace MiteDex.Interfaces.Internal
{
    public interface IPicker
    {
        string DisplayName { get; }

        string Icon { get; }
    }
}
