/*
 * An empty content page: its markup declares no content, so it shows nothing.
 */
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public partial class MapLocationMapDetailsSplitPage : ContentPage
    {
        public MapLocationMapDetailsSplitPage()
        {
            InitializeComponent();
        }
    }
}
