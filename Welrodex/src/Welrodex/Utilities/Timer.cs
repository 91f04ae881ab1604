/*
 * Counts elapsed milliseconds toward a fixed run length in a loop started on the main thread: each
 * tick awaits any pending pause, waits 50 ms, adds 50 to the elapsed count and raises
 * OnTimerUpdate, until Progress reaches 1 or Stop cancels RuningPromise. Pause replaces
 * PausePromise and Resume completes it; Reset, called directly or through Start(true), sets the
 * count to zero before a run.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace WELRODEX.Utilities
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Timer
    {

        [JsonProperty]
        private int _runningTime = -1;

        [JsonProperty]
        private int _runTime = -1;

        [JsonProperty]
        private int _timeBetweenUpdates = 50;
        private readonly int TIME_BETWEEN_UPDATES = 50;

        public TaskCompletionSource<bool> RuningPromise { get; private set; }

        public TaskCompletionSource<bool> PausePromise { get; private set; }

        public EventHandler OnTimerEnd { get; set; }

        public EventHandler<TimerUpdateEventArgs> OnTimerUpdate { get; set; }

        public Timer(int time, int timeBetweenUpdates = 50)
        {
            _runTime = time;
            _timeBetweenUpdates = timeBetweenUpdates;
        }

        // Starts the timer
        public void Start(bool reset = false)
        {
            if (IsRunning)
            {
                Resume();
                return;
            }

            // Without a reset a new timer counts from -1, so a 1000 ms run needs 21 ticks, ending
            // at 1049, instead of 20.
            if (reset)
            {
                Reset();
            }

            RuningPromise = new TaskCompletionSource<bool>();

            IsRunning = true;
            Device.BeginInvokeOnMainThread(async () =>
            {
                do
                {
                    if (PausePromise != null)
                    {
                        await PausePromise.Task;
                    }
                    await Task.Delay(_timeBetweenUpdates);
                    _runningTime += _timeBetweenUpdates;
                    OnTimerUpdate?.Invoke(this, new TimerUpdateEventArgs(Progress, TimeRemainingDisplay));
                }
                while (!IsEnded && RuningPromise != null && !RuningPromise.Task.IsCanceled);

                // Stop cancels the promise and Reset nulls it, so either one ends the loop without
                // raising OnTimerEnd.
                if (RuningPromise != null && !RuningPromise.Task.IsCanceled)
                {
                    OnTimerEnd?.Invoke(this, new EventArgs());
                }

                // Has no effect when the promise was cancelled, so awaiters of a stopped run see a
                // cancelled task rather than a result.
                RuningPromise?.TrySetResult(true);
                IsRunning = false;
            });
        }

        // Returns the timer's progress - defined between 0 and 1 inclusive,
        // where 0 means just started and 1 ended.
        public double Progress
        {
            get
            {
                // Timer(0) or a negative length counts as already ended, so such a run stops after
                // one tick.
                if (_runTime <= 0)
                {
                    return 1;
                }

                double progress = (double)_runningTime / (double)_runTime;
                return progress <= 1 ? progress : 1;
            }
        }

        // Returns whether or not the timer already hit its end.
        public bool IsEnded
        {
            get
            {
                return Progress >= 1;
            }
        }

        public bool IsRunning { get; private set; }

        public string TimeRemainingDisplay
        {
            get
            {
                int timeLeft = _runTime - _runningTime;
                timeLeft = timeLeft <= 0 ? 0 : timeLeft;
                var time = TimeSpan.FromMilliseconds(timeLeft);
                // Remaining milliseconds are truncated to whole seconds: 90,500 ms shows "01:30",
                // and an hour or more adds hours, so 3,725,000 ms shows "01:02:05".
                return time.ToString(time.TotalHours >= 1 ? "hh\\:mm\\:ss" : "mm\\:ss");
            }
        }

        public void Stop()
        {
            RuningPromise?.TrySetCanceled();
            // Completing the pause lets a paused loop wake; whether paused or mid-delay, the loop
            // raises one last update at progress 1 before it sees the cancellation and exits.
            PausePromise?.TrySetResult(true);
            _runningTime = _runTime;
            IsRunning = false;
        }

        public void Pause()
        {
            // The loop checks this only at the start of a tick, so a tick already waiting on its
            // delay still finishes and reports.
            PausePromise = new TaskCompletionSource<bool>();
        }

        public void Resume()
        {
            if (!IsRunning)
            {
                Start();
                return;
            }

            PausePromise?.TrySetResult(true);
        }

        // Resets the timer so it can be run again
        public void Reset()
        {
            _runningTime = 0;
            RuningPromise = null;
            PausePromise = null;
            IsRunning = false;
        }
    }

    public class TimerUpdateEventArgs : EventArgs
    {
        public double Progress { get; }
        public string TimeRemainingDisplay { get; }

        public TimerUpdateEventArgs(double progress)
            : this(progress, string.Empty)
        {
        }

        public TimerUpdateEventArgs(string timeRemainingDisplay)
            : this(-1, timeRemainingDisplay)
        {
        }

        public TimerUpdateEventArgs(double progress, string timeRemainingDisplay)
        {
            Progress = progress;
            TimeRemainingDisplay = timeRemainingDisplay;
        }
    }
}
