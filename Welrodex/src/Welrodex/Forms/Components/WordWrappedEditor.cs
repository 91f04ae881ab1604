/*
 * Plain Editor subtype; the multi-line picker shows its selection in one.
 */
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class WordWrappedEditor : Editor
    {
    }
}
