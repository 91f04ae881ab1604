// The app's base list cell.
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class WelrodexViewCell : ViewCell
    {
    }
}
