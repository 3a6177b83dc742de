/*
 * Platform contract that requests an app review, awaitable as a Task.
 */
using System.Threading.Tasks;

namespace MiteDex.Interfaces.External
{
    public interface IAppRating
    {
        Task RequestReviewTask();
    }
}
