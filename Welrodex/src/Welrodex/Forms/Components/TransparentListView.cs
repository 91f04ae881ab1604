// A list view that lets the page's background show through.
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class TransparentListView : ListView
    {
        public TransparentListView()
        {
            BackgroundColor = Color.Transparent;
        }
    }
}
