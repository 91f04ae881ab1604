/*
 * Counts elapsed milliseconds toward a fixed run length: each tick awaits any pending pause, waits
 * 50 ms, adds 50 to the elapsed count and raises OnTimerUpdate, until Progress reaches 1 or Stop
 * cancels RuningPromise. The loop runs on the thread that calls Start, so on the UI thread its
 * events come back on the UI thread. Pause replaces PausePromise and Resume completes it; Reset,
 * called directly or through Start(true), sets the count to zero before a run.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Welrodex.Models.Generic;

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

    private TaskCompletionSource<bool> RuningPromise { get; set; }

    private TaskCompletionSource<bool> PausePromise { get; set; }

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

        if (reset)
        {
            Reset();
        }

        RuningPromise = new TaskCompletionSource<bool>();

        IsRunning = true;
        _ = RunAsync();
    }

    private async Task RunAsync()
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

        RuningPromise?.TrySetResult(true);
        IsRunning = false;
    }

    // Returns the timer's progress - defined between 0 and 1 inclusive,
    // where 0 means just started and 1 ended.
    public double Progress
    {
        get
        {
            if (_runTime <= 0)
            {
                return 1;
            }

            double progress = (double)_runningTime / (double)_runTime;
            return progress <= 1 ? progress : 1;
        }
    }

    // Returns whether or not the timer already hit its end.
    public bool IsEnded => Progress >= 1;

    public bool IsRunning { get; private set; }

    public string TimeRemainingDisplay
    {
        get
        {
            int timeLeft = _runTime - _runningTime;
            timeLeft = timeLeft <= 0 ? 0 : timeLeft;
            var time = TimeSpan.FromMilliseconds(timeLeft);
            return time.ToString(time.TotalHours >= 1 ? "hh\\:mm\\:ss" : "mm\\:ss");
        }
    }

    public void Stop()
    {
        RuningPromise?.TrySetCanceled();
        PausePromise?.TrySetResult(true);
        _runningTime = _runTime;
        IsRunning = false;
    }

    public void Pause()
    {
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

    public TimerUpdateEventArgs(double progress, string timeRemainingDisplay)
    {
        Progress = progress;
        TimeRemainingDisplay = timeRemainingDisplay;
    }
}
