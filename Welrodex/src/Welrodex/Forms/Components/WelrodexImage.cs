// An image that reports the pixel size of its loaded picture through OnDimensionsLoad (called by the platform renderer).
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class WelrodexImage : Image
    {
        public Func<View, double, double, Task> OnDimensionsLoad { get; set; }
    }
}
