using Com.Google.Android.Play.Core.Tasks;
using System;

namespace MiteDex.Droid.Helper.ReviewTools
{
    /// <summary>
    /// Listens to a Play Core task. Each delegate is optional; an unset one is skipped.
    /// </summary>
    public class ReviewTaskListener : Java.Lang.Object, IOnCompleteListener, IOnSuccessListener, IOnFailureListener
    {
        public Action<Task> Complete;
        public Action<Java.Lang.Object> Success;
        public Action<Java.Lang.Exception> Failure;

        public void OnComplete(Task p0)
        {
            this.Complete?.Invoke(p0);
        }

        public void OnSuccess(Java.Lang.Object p0)
        {
            this.Success?.Invoke(p0);
        }

        public void OnFailure(Java.Lang.Exception p0)
        {
            this.Failure?.Invoke(p0);
        }
    }
}
