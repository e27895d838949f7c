// The headless stand-in for the phone, written for DranoTor: the phone's main (UI) thread. What
// the app hands the main thread (the continuations of its awaits, BeginInvokeOnMainThread, timer
// ticks, the screen's updates) waits in one queue and runs one piece at a time, as a phone's UI
// loop runs it: on the thread that shows the app and waits through Phone.WaitFor (the test's, or
// the start's), while it waits.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace DranoTor.Host
{
    sealed class MainThread : SynchronizationContext
    {
        public static readonly MainThread Context = new MainThread();

        readonly ConcurrentQueue<(SendOrPostCallback Work, object State)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        readonly AutoResetEvent _posted = new AutoResetEvent(false);
        readonly object _loop = new object();
        // The app's handlers (async void methods started on this thread) that have not finished.
        int _handlers;

        MainThread() { }

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Enqueue((d, state));
            _posted.Set();
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref _handlers);

        public override void OperationCompleted() => Interlocked.Decrement(ref _handlers);

        /// <summary>Nothing is queued and every handler the app started has finished.</summary>
        public bool Idle => _queue.IsEmpty && Volatile.Read(ref _handlers) == 0;

        /// <summary>Runs what is queued, in order, on the calling thread (nothing if another thread is running it).</summary>
        public void RunQueued()
        {
            if (!Monitor.TryEnter(_loop))
                return;
            var previous = Current;
            try
            {
                SetSynchronizationContext(this);
                while (_queue.TryDequeue(out var item))
                {
                    try
                    {
                        item.Work(item.State);
                    }
                    catch (Exception ex)
                    {
                        // On a phone this would end the app (an async void handler's exception comes back here).
                        Phone.RecordError("main thread", ex);
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
                Monitor.Exit(_loop);
            }
        }

        /// <summary>Blocks until something is queued, at most the given time.</summary>
        public void WaitForWork(int milliseconds) => _posted.WaitOne(milliseconds);
    }
}
