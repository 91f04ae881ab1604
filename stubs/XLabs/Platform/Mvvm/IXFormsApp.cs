// Stand-in for XLabs.Platform.Mvvm (not served here): the app life-cycle events a platform head raises.
using System;

namespace XLabs.Platform.Mvvm
{
    public interface IXFormsApp
    {
        event EventHandler<EventArgs> Startup;
        event EventHandler<EventArgs> Initialize;
        event EventHandler<EventArgs> Resumed;
        event EventHandler<EventArgs> Suspended;
        event EventHandler<EventArgs> Closing;
        event EventHandler<EventArgs> Error;
        event EventHandler<EventArgs> Rotation;
    }
}
