// Stand-in for Xamarin.Forms.Maps (not served here): the map view; with no map renderer here, the visible region is the one last moved to.
using Xamarin.Forms;

namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
        MapSpan visibleRegion;

        public MapSpan VisibleRegion
        {
            get { return visibleRegion; }
            private set
            {
                visibleRegion = value;
                OnPropertyChanged(nameof(VisibleRegion));
            }
        }

        public void MoveToRegion(MapSpan mapSpan)
        {
            if (mapSpan == null)
                throw new System.ArgumentNullException(nameof(mapSpan));
            VisibleRegion = mapSpan;
        }
    }
}
