using Android.App;
using Com.Google.Android.Play.Core.Review;
using MiteDex.Droid.Helper;
using MiteDex.Droid.Helper.ReviewTools;
using MiteDex.Interfaces.External;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(AppRating))]
namespace MiteDex.Droid.Helper
{
    /// <summary>
    /// In-app review through the Play Core review manager.
    /// </summary>
    public class AppRating : IAppRating
    {
        /// <summary>
        /// Requests the review flow and launches it. The task completes when the flow is over
        /// (the store does not say whether the user rated), or fails with the request's or the
        /// flow's exception.
        /// </summary>
        public Task RequestReviewTask()
        {
            var completion = new TaskCompletionSource<bool>();
            var manager = ReviewManagerFactory.Create(Application.Context);

            var flowListener = new ReviewTaskListener
            {
                Complete = task =>
                {
                    if (task.IsSuccessful)
                        completion.TrySetResult(true);
                    else
                        completion.TrySetException(task.Exception);
                }
            };
            var requestListener = new ReviewTaskListener
            {
                Success = reviewInfo => manager.LaunchReviewFlow(new Activity(), (ReviewInfo)reviewInfo).AddOnCompleteListener(flowListener),
                Failure = ex => completion.TrySetException(ex)
            };

            manager.RequestReviewFlow().AddOnSuccessListener(requestListener).AddOnFailureListener(requestListener);
            return completion.Task;
        }
    }
}
