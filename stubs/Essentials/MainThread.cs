// Stand-in for Xamarin.Essentials MainThread: defers to hooks the host sets for its UI thread; without them the work
// runs inline on the calling thread.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        #region Hooks
        /// <summary>
        /// Tells whether the caller is on the host's main thread; null means every thread is.
        /// </summary>
        public static Func<bool> IsMainThreadHook { get; set; }

        /// <summary>
        /// Posts an action to the host's main thread; null means run it inline.
        /// </summary>
        public static Action<Action> BeginInvokeHook { get; set; }
        #endregion

        #region Properties
        public static bool IsMainThread => IsMainThreadHook?.Invoke() ?? true;
        #endregion

        #region Methods
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread || BeginInvokeHook == null)
                action();
            else
                BeginInvokeHook(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action) =>
            InvokeOnMainThreadAsync(() => { action(); return true; });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>();
            BeginInvokeOnMainThread(() =>
            {
                try
                {
                    tcs.TrySetResult(func());
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) =>
            InvokeOnMainThreadAsync(async () => { await funcTask().ConfigureAwait(false); return true; });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            var tcs = new TaskCompletionSource<T>();
            BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    tcs.TrySetResult(await funcTask().ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });
            return tcs.Task;
        }
        #endregion
    }
}
