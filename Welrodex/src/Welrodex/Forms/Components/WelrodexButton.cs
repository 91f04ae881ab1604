/*
 * Button subtype that adds nothing to the base control.
 */
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class WelrodexButton : Button
    {
        public WelrodexButton()
        {
        }
    }
}
