/*
 * Offers a single parameterless Refresh call for implementers to run on demand.
 */
namespace MiteDex.Interfaces.Internal
{
    public interface IRefresher
    {
        void Refresh();
    }
}
