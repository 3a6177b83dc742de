// Stand-in for Play Core's in-app review service (ReviewManagerFactory and the review manager it creates): the
// review flow is shown to the user through ReviewManagerFactory.AskUser, which the host sets, and is printed.
using System;
using Android.App;
using Android.Content;
using Com.Google.Android.Play.Core.Tasks;

namespace Com.Google.Android.Play.Core.Review
{
    public static class ReviewManagerFactory
    {
        #region Hooks
        /// <summary>
        /// Shows the review card to the user and returns the answer (for example "rate" or "later"); the flow
        /// succeeds whatever the answer, as the store does not tell the app.
        /// </summary>
        public static Func<string, string> AskUser { get; set; }
        #endregion

        public static IReviewManager Create(Context context) => new ReviewManager();
    }

    internal class ReviewManager : Java.Lang.Object, IReviewManager
    {
        public Task RequestReviewFlow() => CompletedTask.Success(new ReviewInfo());

        public Task LaunchReviewFlow(Activity activity, ReviewInfo reviewInfo)
        {
            if (reviewInfo == null)
                return CompletedTask.Failure(new Java.Lang.Exception("No ReviewInfo: call RequestReviewFlow first."));

            Console.WriteLine("[review] review flow shown");
            ReviewManagerFactory.AskUser?.Invoke("Rate this app?");
            return CompletedTask.Success(null);
        }
    }
}

namespace Com.Google.Android.Play.Core.Tasks
{
    /// <summary>
    /// A task that is complete when made; each listener added is called at once.
    /// </summary>
    internal class CompletedTask : Task
    {
        private CompletedTask(Java.Lang.Object result, Java.Lang.Exception exception)
        {
            Result = result;
            Exception = exception;
        }

        public static CompletedTask Success(Java.Lang.Object result) => new CompletedTask(result, null);

        public static CompletedTask Failure(Java.Lang.Exception exception) => new CompletedTask(null, exception);

        public override bool IsComplete => true;

        public override bool IsSuccessful => Exception == null;

        public override Java.Lang.Object Result { get; }

        public override Java.Lang.Exception Exception { get; }

        public override Task AddOnCompleteListener(global::Android.Runtime.IJavaObject listener)
        {
            ((IOnCompleteListener)listener).OnComplete(this);
            return this;
        }

        public override Task AddOnSuccessListener(global::Android.Runtime.IJavaObject listener)
        {
            if (IsSuccessful)
                ((IOnSuccessListener)listener).OnSuccess(Result);
            return this;
        }

        public override Task AddOnFailureListener(global::Android.Runtime.IJavaObject listener)
        {
            if (!IsSuccessful)
                ((IOnFailureListener)listener).OnFailure(Exception);
            return this;
        }
    }
}
