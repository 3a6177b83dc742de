/*
 * Declares the .NET side of the Java OnSuccessListener callback, which a Task calls with its
 * result when it succeeds.
 */
using System;
using Android.App;
using Android.Content;

namespace Com.Google.Android.Play.Core.Tasks
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnSuccessListener']"
    [global::Android.Runtime.Register("com/google/android/play/core/tasks/OnSuccessListener", "", "Com.Google.Android.Play.Core.Tasks.IOnSuccessListenerInvoker")]
    [global::Java.Interop.JavaTypeParameters(new string[]{"ResultT"})]
    public interface IOnSuccessListener : global::Android.Runtime.IJavaObject
    {
        // ResultT is erased to java/lang/Object in the JNI signature, so implementations must
        // convert the result themselves, for example to a ReviewInfo.
        [global::Android.Runtime.Register("onSuccess", "(Ljava/lang/Object;)V", "GetOnSuccess_Ljava_lang_Object_Handler:Com.Google.Android.Play.Core.Tasks.IOnSuccessListenerInvoker, AndroidBinding")]
        void OnSuccess(global::Java.Lang.Object result);
    }
}
