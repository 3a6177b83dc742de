/*
 * Icon, message and title text for a confirmation, all settable.
 */
namespace MiteDex.Interfaces.Internal
{
    public interface IConfirmation
    {
        string Icon { get; set; }
        string Message { get; set; }
        string Title { get; set; }
    }
}
