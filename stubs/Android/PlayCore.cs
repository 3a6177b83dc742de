// Stand-in for the Play Core classes the review binding (ComGoogleAndroidPlayCore) names but does not declare:
// Com.Google.Android.Play.Core.Tasks.Task and Com.Google.Android.Play.Core.Review.ReviewInfo.
// The listener interfaces live in ComGoogleAndroidPlayCore, which builds on this project, so the Add*Listener methods take
// IJavaObject here; a listener passed in is one of its IOnCompleteListener / IOnSuccessListener /
// IOnFailureListener, and the implementation (stubs/PlayCore) calls it through that interface.
using Android.Runtime;

namespace Com.Google.Android.Play.Core.Tasks
{
    public abstract class Task : Java.Lang.Object
    {
        public abstract bool IsComplete { get; }

        public abstract bool IsSuccessful { get; }

        public abstract Java.Lang.Object Result { get; }

        public abstract Java.Lang.Exception Exception { get; }

        public abstract Task AddOnCompleteListener(IJavaObject listener);

        public abstract Task AddOnSuccessListener(IJavaObject listener);

        public abstract Task AddOnFailureListener(IJavaObject listener);
    }
}

namespace Com.Google.Android.Play.Core.Review
{
    /// <summary>
    /// The token a review request hands back, to pass to the review flow.
    /// </summary>
    public class ReviewInfo : Java.Lang.Object
    {
    }
}
