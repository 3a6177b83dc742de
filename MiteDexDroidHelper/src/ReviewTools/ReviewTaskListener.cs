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

        public void OnComplete(Task task)
        {
            this.Complete?.Invoke(task);
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            this.Success?.Invoke(result);
        }

        public void OnFailure(Java.Lang.Exception exception)
        {
            this.Failure?.Invoke(exception);
        }
    }
}
