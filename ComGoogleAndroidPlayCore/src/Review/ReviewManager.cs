/*
 * Binds the Java ReviewManager interface from the Play Core review package to .NET. The Register
 * attribute ties the interface to its Java name, and calls on a Java-backed instance go through
 * the invoker type it names.
 */
using Android.App;
using Android.Content;
using Com.Google.Android.Play.Core.Tasks;

namespace Com.Google.Android.Play.Core.Review
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.review']/interface[@name='ReviewManager']"
    [global::Android.Runtime.Register("com/google/android/play/core/review/ReviewManager", "", "Com.Google.Android.Play.Core.Review.IReviewManagerInvoker")]
    public interface IReviewManager : global::Android.Runtime.IJavaObject
    {
        /// <summary>
        /// Maps to Java launchReviewFlow and returns a non-generic Task, per its JNI signature. Its
        /// ReviewInfo argument is the kind of object the RequestReviewFlow task yields, so that
        /// call comes first.
        /// </summary>
        [global::Android.Runtime.Register("launchReviewFlow", "(Landroid/app/Activity;Lcom/google/android/play/core/review/ReviewInfo;)Lcom/google/android/play/core/tasks/Task;", "GetLaunchReviewFlow_Landroid_app_Activity_Lcom_google_android_play_core_review_ReviewInfo_Handler:Com.Google.Android.Play.Core.Review.IReviewManagerInvoker, AndroidBinding")]
        global::Com.Google.Android.Play.Core.Tasks.Task LaunchReviewFlow(global::Android.App.Activity activity, global::Com.Google.Android.Play.Core.Review.ReviewInfo reviewInfo);

        /// <summary>
        /// Takes no arguments. Its Task result reaches an IOnSuccessListener only as a plain
        /// Java.Lang.Object.
        /// </summary>
        [global::Android.Runtime.Register("requestReviewFlow", "()Lcom/google/android/play/core/tasks/Task;", "GetRequestReviewFlowHandler:Com.Google.Android.Play.Core.Review.IReviewManagerInvoker, AndroidBinding")]
        global::Com.Google.Android.Play.Core.Tasks.Task RequestReviewFlow();
    }
}
