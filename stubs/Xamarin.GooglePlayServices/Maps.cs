// Stand-in for Google Play services' maps (not served here): a map view whose map keeps the markers added to it; no tiles are drawn on the console phone.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps.Model;
using AView = Android.Views.View;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class MapView : Android.Widget.FrameLayout
    {
        GoogleMap map;

        public MapView(Context context)
            : base(context)
        {
        }

        /// <summary>The map comes to the callback on the main thread, as Google's map view hands it over once loaded.</summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            map ??= new GoogleMap();
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => callback.OnMapReady(map));
        }
    }

    public class GoogleMap : Java.Lang.Object
    {
        readonly List<Marker> markers = new List<Marker>();

        public interface IInfoWindowAdapter
        {
            AView GetInfoContents(Marker marker);

            AView GetInfoWindow(Marker marker);
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            public InfoWindowClickEventArgs(Marker marker)
            {
                Marker = marker;
            }

            public Marker Marker { get; }
        }

        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

        public IInfoWindowAdapter InfoWindowAdapter { get; private set; }

        public IReadOnlyList<Marker> Markers => markers;

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => InfoWindowAdapter = adapter;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options);
            markers.Add(marker);
            return marker;
        }

        public void Clear() => markers.Clear();

        /// <summary>A tap on the marker's info window.</summary>
        public void ClickInfoWindow(Marker marker) => InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromPath(string absolutePath) => new BitmapDescriptor(absolutePath);
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }

        public string Title { get; private set; }

        public string Snippet { get; private set; }

        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng)
        {
            Position = latlng;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions SetSnippet(string snippet)
        {
            Snippet = snippet;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public class Marker : Java.Lang.Object
    {
        readonly Android.Gms.Maps.GoogleMap map;

        internal Marker(Android.Gms.Maps.GoogleMap map, MarkerOptions options)
        {
            this.map = map;
            // The icon in the options is not kept on the marker, so nothing ever shows it; a
            // Google marker is drawn with that icon.
            Position = options.Position;
            Title = options.Title;
            Snippet = options.Snippet;
        }

        public LatLng Position { get; set; }

        public string Title { get; set; }

        public string Snippet { get; set; }

        public bool IsInfoWindowShown { get; private set; }

        /// <summary>Shows the marker's info window: the map's adapter gives its contents.</summary>
        public void ShowInfoWindow()
        {
            IsInfoWindowShown = true;
            // This stub asks only GetInfoContents and discards the view it returns; Google's map
            // first asks GetInfoWindow, uses GetInfoContents only when that gives null, and draws
            // the window.
            map.InfoWindowAdapter?.GetInfoContents(this);
        }

        public void HideInfoWindow() => IsInfoWindowShown = false;
    }
}
