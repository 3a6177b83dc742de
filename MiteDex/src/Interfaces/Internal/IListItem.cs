/*
 * Marks list entries that can report emptiness and carry an automation identifier.
 */
namespace MiteDex.Interfaces.Internal
{
    public interface IListItem
    {
        bool IsEmpty { get; }

        string AutomationId { get; set; }
    }
}
