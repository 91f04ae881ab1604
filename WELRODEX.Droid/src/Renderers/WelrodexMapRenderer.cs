/*
 * Renders a WelrodexMap with Google Maps. It turns the forms map's custom pins into native markers
 * and supplies a custom info window for them. Pins can arrive before the asynchronous GoogleMap
 * exists, so CreateMarker queues MarkerOptions in pendingMarkers until OnMapReady moves them onto
 * the map. After that, markers are added directly and tracked in markers. The forms map drives the
 * renderer through the OnPinAdd and OnPinsClear delegates and the SelectPin event. Pins and
 * markers are matched to each other by equal position and label.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Maps;

using Android.Runtime;
using Android.Views;
using Android.Widget;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using Java.IO;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Maps.Android;
using Marker = Android.Gms.Maps.Model.Marker;
using AMap = Android.Gms.Maps.GoogleMap;
using System.Linq;
using Android.Net;
using Color = Android.Graphics.Color;
using Android.Gms.Maps.Model;
using WELRODEX.Dynamic;


namespace WELRODEX.Droid.Renderers
{

    [Preserve(AllMembers = true)]
    public class WelrodexMapRenderer : MapRenderer, AMap.IInfoWindowAdapter
    {
        /// <summary>
        /// Holds the forms map's CustomPins collection itself, so GetCustomPin also sees pins that
        /// are added to it later.
        /// </summary>
        private List<WelrodexMapPin> customPins;

        private WelrodexMap formsMap;

        private MapView nativeMap;

        private GoogleMap googleMap;

        /// <summary>
        /// Native markers already placed on the map. Used to find the marker for a selected pin.
        /// </summary>
        List<Marker> markers = new List<Marker>();
        /// <summary>
        /// Options created before the map was ready. OnMapReady pops them newest first.
        /// </summary>
        Stack<MarkerOptions> pendingMarkers = new Stack<MarkerOptions>();
        
        public WelrodexMapRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {
            base.OnElementChanged(e);

            // Detaches from the previous element. formsMap still refers to that element here
            // because it has not been reassigned yet.
            if (e.OldElement != null)
            {
                if (NativeMap != null)
                    NativeMap.InfoWindowClick -= OnInfoWindowClick;

                formsMap.SelectPin -= OnSelectAnnotation;
            }

            if (e.NewElement != null)
            {
                formsMap = (WelrodexMap)e.NewElement;
                nativeMap = Control; // get access to the native control

                customPins = formsMap.CustomPins; 
                
                // Hook into GetMapAsync native Android  
                // this won't trigger until this standard of Pin addition is performed in the OnMapReady
                ((MapView) Control).GetMapAsync(this);

                // Registering these delegates lets later additions and clears on the forms map
                // reach this renderer.
                formsMap.OnPinAdd = OnPinAdd;
                formsMap.OnPinsClear = OnPinsClear;

                // Pins already on the map at attach time are converted at once. They are queued if
                // GoogleMap is not ready yet.
                foreach (var pin in formsMap.CustomPins)
                    OnPinAdd(pin);

                // Unsubscribes each handler returned by GetSelectPinInvocations before adding this
                // renderer's own, so an earlier renderer's handler does not also react to
                // selection. Each invocation is cast to EventHandler.
                var invocations = formsMap.GetSelectPinInvocations();
                if (invocations != null)
                {
                    foreach(var action in invocations)
                        formsMap.SelectPin -= (EventHandler)action; 
                }

                // Bind onto Selected Pin Event
                formsMap.SelectPin += OnSelectAnnotation;
            }
        }
        
        void OnPinAdd(WelrodexMapPin pin)
        {
            if (pin == null)
                return;

            CreateMarker(pin);
        }

        void OnPinsClear()
        {
            // Clears native markers (once the map exists), tracked markers and queued options
            // together, so no stale marker can be matched later.
            googleMap?.Clear();
            markers?.Clear();
            pendingMarkers?.Clear();
        }

        void OnSelectAnnotation(object pin, EventArgs args)
        {
            var mapPin = pin as WelrodexMapPin;

            // A sender that is null or not a WelrodexMapPin yields no marker, so no window opens.
            var marker = GetMarkerFromPin(mapPin);
            marker?.ShowInfoWindow();
        }


        protected override void OnMapReady(AMap map)
        {
            base.OnMapReady(map);

            // Info-window events can only be hooked once the native map exists. This renderer is
            // set as the adapter that supplies the window contents.
            NativeMap.InfoWindowClick += OnInfoWindowClick;
            NativeMap.SetInfoWindowAdapter(this);

            googleMap = map;

            // The stack pops newest first, so queued pins reach the map in reverse order of
            // creation. The IndexOf check stops a marker from being tracked twice.
            while (pendingMarkers.Count > 0)
            {
                var marker = googleMap.AddMarker(pendingMarkers.Pop());
                if (markers.IndexOf(marker).Equals(-1))
                    markers.Add(marker);
            }
        }

        /*
         * Map Renderers seem to be executed WAY before pins are added via the direct Forms bindings.
         * This is a problem since the Control is NULL at the time that Pins are dynamically bound/updating.
         * I've attempted various subscriptions/hooks + overrides. None of the mentioned above work at any level I've not expected.
         * Each instance of a Map which triggers the renderer, spawns a new instance, which results in the FIRST instance always being NULL.
         * With all of this, the only reliable approach I can identify is to store these pins and execute them after the map has been rendered initially
         * in GetMapAsync -> OnMapReady.
         */
        protected override MarkerOptions CreateMarker(Xamarin.Forms.Maps.Pin pin)
        {
            var marker = new MarkerOptions();
            marker.SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude));
            marker.SetTitle(pin.Label);
            marker.SetSnippet(pin.Address);

            // The type check is exact, so subclasses of WelrodexMapPin get no custom icon.
            // PinImage is read as a file path.
            if (pin.GetType() == typeof(WelrodexMapPin) && !string.IsNullOrEmpty(((WelrodexMapPin)pin).PinImage))
            { 
                var icon = BitmapDescriptorFactory.FromPath(((WelrodexMapPin) pin).PinImage);
                marker.SetIcon(icon);
            }

            // Before OnMapReady the options are queued and returned without creating a native
            // marker.
            if (googleMap == null)
            {
                if (!pendingMarkers.Contains(marker))
                    pendingMarkers.Push(marker);
                return marker;
            }

            var mapMarker = googleMap.AddMarker(marker);
            
            if (markers.IndexOf(mapMarker).Equals(-1))
                markers.Add(mapMarker);

            return marker;
        }

        void OnInfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            var customPin = GetCustomPin(e.Marker);
            if (customPin == null)
            {
                return;
            }

            formsMap?.OnCalloutActionTapped?.Invoke(customPin);
        }

        /// <summary>
        /// Google Maps calls this for the contents of the default window frame, because
        /// GetInfoWindow returns null. It inflates map_marker_info_window and fills in the title
        /// and snippet.
        /// </summary>
        public Android.Views.View GetInfoContents(Marker marker)
        {
            var inflater = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater;

            if (inflater != null)
            {
                Android.Views.View view;

                var customPin = GetCustomPin(marker);

                if (customPin == null)
                {
                    // A marker with no matching custom pin throws here instead of falling back to
                    // the default contents.
                    throw new Exception("Custom pin not found");
                }

                view = inflater.Inflate(Resource.Layout.map_marker_info_window, null);

                var infoSubtitle = view.FindViewById<TextView>(Resource.Id.InfoWindowSubTitle);
                var innerTitle = view.FindViewById<TextView>(Resource.Id.InfoWindowInnerTitle);
                var exitButton = view.FindViewById<Android.Widget.ImageButton>(Resource.Id.NavButton);

                if (innerTitle != null)
                {
                    innerTitle.Text = marker.Title;
                }

                if (infoSubtitle != null)
                {
                    infoSubtitle.Text = marker.Snippet;
                }

                // The nav button icon is loaded from a file path resolved from the DynamicStyles
                // setting, and only after the styles are initialized.
                if (exitButton != null && DynamicStyles.HasInitialized)
                {
                    var imgRelativePath = DynamicStyles.MapLocationInfoWindowIconImage;
                    var file = WelrodexShared.RelativePathToFullPath(imgRelativePath, false);
                    File ff = new File(file);

                    exitButton.SetImageURI(Android.Net.Uri.FromFile(ff));
                }

                return view;
            }

            return null;
        }

        public Android.Views.View GetInfoWindow(Marker marker)
        {
            return null;
        }

        /// <summary>
        /// Returns the first pin with exactly the marker's position and a label equal to its title.
        /// Two pins sharing both resolve to the first one.
        /// </summary>
        WelrodexMapPin GetCustomPin(Marker annotation)
        {
            if (customPins == null)
                return null;

            var position = new Xamarin.Forms.Maps.Position(annotation.Position.Latitude, annotation.Position.Longitude);

            foreach (var pin in customPins)
            {
                if (pin.Position == position && pin.Label.Equals(annotation.Title))
                {
                    return pin;
                }
            }

            return null;
        }

        /// <summary>
        /// Reverse lookup over the tracked markers using the same position and label rule. Markers
        /// still waiting in pendingMarkers are not found.
        /// </summary>
        Marker GetMarkerFromPin(WelrodexMapPin mapPin)
        {
            if (mapPin == null)
                return null;

            foreach (var marker in markers)
            {
                if (marker == null)
                    continue;

                var position = new Xamarin.Forms.Maps.Position(marker.Position.Latitude, marker.Position.Longitude);
                
                if (mapPin.Position == position && mapPin.Label.Equals(marker.Title))
                {
                    return marker;
                }
            }

            return null;
        }
    }
}
