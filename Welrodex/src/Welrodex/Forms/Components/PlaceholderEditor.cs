// A multi-line editor whose Placeholder and PlaceholderColor the platform renderer shows as a hint.
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class PlaceholderEditor : Editor
    {
    }
}
