// Stand-in for Xamarin.Forms' Android platform (not served here): the console phone's main thread, a loop that runs posted work one item at a time, as Android's main looper does.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class ConsoleMainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int running;

        /// <summary>The phone's main thread, once the phone has started one; without it, work runs on the calling thread.</summary>
        public static ConsoleMainThread Current { get; private set; }

        /// <summary>What an exception that escapes the app's work on the main thread is handed to (Android would end the app).</summary>
        public static Action<Exception> Crashed { get; set; } = e => Console.WriteLine("! " + e);

        public ConsoleMainThread()
        {
            Current = this;
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    Interlocked.Increment(ref running);
                    try { action(); }
                    catch (Exception e) { Crashed(e); }
                    finally { Interlocked.Decrement(ref running); }
                }
            }) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == thread;

        /// <summary>Whether no work waits for the main thread (asked on the main thread: nothing but the asking work runs).</summary>
        public bool IsIdle => queue.Count == 0 && (IsMainThread || Volatile.Read(ref running) == 0);

        /// <summary>Queues the action; once the phone is off (Stop), work is dropped.</summary>
        public void Post(Action action)
        {
            try { queue.Add(action); }
            catch (InvalidOperationException) { }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        /// <summary>Ends the loop: the phone is off.</summary>
        public void Stop() => queue.CompleteAdding();

        public bool IsStopped => queue.IsAddingCompleted;

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return true; }, Timeout.Infinite);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs func on the main thread and returns its result; throws TimeoutException when the main thread stays busy longer.</summary>
        public T Invoke<T>(Func<T> func, int timeoutMs = 60000)
        {
            if (IsMainThread)
                return func();
            if (IsStopped)
                throw new InvalidOperationException("the phone is off");
            var result = new TaskCompletionSource<T>();
            Post(() =>
            {
                try { result.SetResult(func()); }
                catch (Exception e) { result.SetException(e); }
            });
            if (!((IAsyncResult)result.Task).AsyncWaitHandle.WaitOne(timeoutMs))
                throw new TimeoutException("the main thread is busy");
            return result.Task.GetAwaiter().GetResult();
        }
    }
}
