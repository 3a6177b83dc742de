/*
 * Declares the .NET side of the Java OnCompleteListener callback, which a Task calls once it
 * finishes, whether it succeeded or failed.
 */
using Android.App;
using Android.Content;

namespace Com.Google.Android.Play.Core.Tasks
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnCompleteListener']"
    [global::Android.Runtime.Register("com/google/android/play/core/tasks/OnCompleteListener", "", "Com.Google.Android.Play.Core.Tasks.IOnCompleteListenerInvoker")]
    [global::Java.Interop.JavaTypeParameters(new string[]{"ResultT"})]
    public interface IOnCompleteListener : global::Android.Runtime.IJavaObject
    {
        // JavaTypeParameters keeps the Java ResultT name, but the C# interface is not generic, so
        // the finished Task arrives untyped.
        [global::Android.Runtime.Register("onComplete", "(Lcom/google/android/play/core/tasks/Task;)V", "GetOnComplete_Lcom_google_android_play_core_tasks_Task_Handler:Com.Google.Android.Play.Core.Tasks.IOnCompleteListenerInvoker, AndroidBinding")]
        void OnComplete(global::Com.Google.Android.Play.Core.Tasks.Task task);
    }
}
