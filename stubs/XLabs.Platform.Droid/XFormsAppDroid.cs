// Stand-in for XLabs' Android app (not served here): the app's life-cycle events; the console phone raises none of them.
using System;
using XLabs.Platform.Mvvm;

namespace XLabs.Forms
{
    public class XFormsAppDroid : IXFormsApp
    {
        public event EventHandler<EventArgs> Startup;
        public event EventHandler<EventArgs> Initialize;
        public event EventHandler<EventArgs> Resumed;
        public event EventHandler<EventArgs> Suspended;
        public event EventHandler<EventArgs> Closing;
        public event EventHandler<EventArgs> Error;
        public event EventHandler<EventArgs> Rotation;
    }
}
