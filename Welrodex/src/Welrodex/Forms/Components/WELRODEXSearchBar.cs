// The app's search bar; the platform renderer gives it the app's search icon and plain-text input.
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class WELRODEXSearchBar : SearchBar
    {
    }
}
