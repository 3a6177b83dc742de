/*
 * Declares the .NET side of the Java OnFailureListener callback, which a Task calls with the error
 * when it fails.
 */
using System;
using Android.App;
using Android.Content;

namespace Com.Google.Android.Play.Core.Tasks
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.tasks']/interface[@name='OnFailureListener']"
    [global::Android.Runtime.Register("com/google/android/play/core/tasks/OnFailureListener", "", "Com.Google.Android.Play.Core.Tasks.IOnFailureListenerInvoker")]
    public interface IOnFailureListener : global::Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The parameter is a Java.Lang.Exception, matching the java/lang/Exception JNI signature,
        /// rather than a System.Exception.
        /// </summary>
        [global::Android.Runtime.Register("onFailure", "(Ljava/lang/Exception;)V", "GetOnFailure_Ljava_lang_Exception_Handler:Com.Google.Android.Play.Core.Tasks.IOnFailureListenerInvoker, AndroidBinding")]
        void OnFailure(global::Java.Lang.Exception exception);
    }
}
