// Stand-in for Xamarin.Forms.Maps' Android platform (not served here): FormsMaps.Init and the map renderer; the map view's map comes back through OnMapReady, and pins become markers.
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Init here only records that it ran and ignores its context and bundle, unlike
        /// Xamarin.Forms, where it initializes the Google Maps SDK.
        /// </summary>
        public static void Init(Context context, Bundle bundle)
        {
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<Map, MapView>, IOnMapReadyCallback
    {
        public MapRenderer(Context context)
            : base(context)
        {
        }

        protected GoogleMap NativeMap { get; private set; }

        protected override MapView CreateNativeControl() => new MapView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            // Only the native map is requested; unlike Xamarin.Forms' renderer, nothing here adds
            // pins as markers, moves to the map's region or calls CreateMarker.
            if (e.NewElement != null)
                Control.GetMapAsync(this);
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap map)
        {
            NativeMap = map;
            OnMapReady(map);
        }

        protected virtual void OnMapReady(GoogleMap map)
        {
        }

        protected virtual MarkerOptions CreateMarker(Pin pin) =>
            new MarkerOptions().SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude)).SetTitle(pin.Label).SetSnippet(pin.Address);
    }
}
