/*
 * Lets a child view model hold a settable reference to its parent of type T.
 */
namespace MiteDex.Interfaces.Internal
{
    public interface IChildViewModel<T>
    {
        T ParentVM { get; set; }
    }
}
