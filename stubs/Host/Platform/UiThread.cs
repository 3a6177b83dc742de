// Stand-in for the Android host: the app's main (UI) thread. One thread with a queue; it is the SynchronizationContext
// that all app code runs on, so awaits in the app come back to it as they would on the phone's looper.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace MiteDex.Host
{
    /// <summary>
    /// The single UI thread: work posted here runs in order, one item at a time.
    /// </summary>
    public sealed class UiThread : SynchronizationContext
    {
        #region Fields
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private readonly Thread _thread;
        private int _pending;
        private long _lastActivityMs;
        #endregion Fields

        /// <summary>Raised (on the UI thread) for an exception that escaped a queued item; on a phone it would end the app.</summary>
        public event Action<Exception> UnhandledException;

        public UiThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI thread" };
            _thread.Start();
        }

        #region Properties
        /// <summary>True when the calling code runs on the UI thread.</summary>
        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>Milliseconds since the UI thread last finished an item of work.</summary>
        public long QuietMs => Volatile.Read(ref _pending) > 0 ? 0 : _clock.ElapsedMilliseconds - Volatile.Read(ref _lastActivityMs);
        #endregion Properties

        #region Methods
        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return true; });

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Queues work for the UI thread and returns at once.</summary>
        public void Enqueue(Action action)
        {
            Interlocked.Increment(ref _pending);
            _queue.Add(action);
        }

        /// <summary>Runs work on the UI thread and waits for it (runs it at once when already there).</summary>
        public T Invoke<T>(Func<T> func) => InvokeUnless(func, () => false);

        /// <summary>
        /// Waits on the UI thread, still running queued work, until <paramref name="done"/> holds: a modal question
        /// (the biometric sensor) blocks its caller while the user answers through later commands.
        /// </summary>
        public void PumpUntil(Func<bool> done)
        {
            Interlocked.Decrement(ref _pending);
            try
            {
                while (!done())
                    if (_queue.TryTake(out var action, 20))
                        Run(action);
            }
            finally
            {
                Interlocked.Increment(ref _pending);
            }
        }

        /// <summary>Runs work on the UI thread and waits for it, or until <paramref name="stopWaiting"/> holds (the work goes on).</summary>
        public T InvokeUnless<T>(Func<T> func, Func<bool> stopWaiting)
        {
            if (IsCurrent)
                return func();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Enqueue(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception ex) { done.SetException(ex); }
            });
            while (!((IAsyncResult)done.Task).AsyncWaitHandle.WaitOne(10))
                if (stopWaiting())
                    return default;
            return done.Task.GetAwaiter().GetResult();
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
                Run(action);
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                UnhandledException?.Invoke(ex);
            }
            finally
            {
                Volatile.Write(ref _lastActivityMs, _clock.ElapsedMilliseconds);
                Interlocked.Decrement(ref _pending);
            }
        }
        #endregion Methods
    }
}
