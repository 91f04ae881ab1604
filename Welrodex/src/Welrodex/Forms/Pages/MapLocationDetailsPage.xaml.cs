/*
 * Shows one map location. The constructor first puts the four action-button icons from the dynamic
 * styles, then copies the location's address, URL and phone into bindable properties. It hides the
 * address, URL and phone buttons, the description web view and the featured image when their
 * source field is null or empty, and hides the sub-map button when the child map id is Guid.Empty.
 * The click handlers later read those properties and the stored Location, so they depend on the
 * constructor having filled them. The description source goes to the base page through the
 * constructor and is shown in the web view that the WebView override returns.
 */
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using System;
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public partial class MapLocationDetailsPage : GenericInterfacePage
    {
        /// <summary>
        /// Holds the number that OnPhoneClick dials. The default is an empty string, so a page
        /// built without a location dials an empty number.
        /// </summary>
        public static readonly BindableProperty LocationPhoneProperty =
            BindableProperty.Create(
                propertyName: "LocationPhone",
                returnType: typeof(string),
                declaringType: typeof(MapLocationDetailsPage),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty LocationAddressProperty =
           BindableProperty.Create(
               propertyName: "LocationAddress",
               returnType: typeof(string),
               declaringType: typeof(MapLocationDetailsPage),
               defaultValue: string.Empty,
               defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Holds the address that OnUrlClick opens. It is filled only when the location has a
        /// non-empty URL.
        /// </summary>
        public static readonly BindableProperty LocationUrlProperty =
           BindableProperty.Create(
               propertyName: "LocationUrl",
               returnType: typeof(string),
               declaringType: typeof(MapLocationDetailsPage),
               defaultValue: string.Empty,
               defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty LocationTitleProperty =
            BindableProperty.Create(
                propertyName: "LocationTitle",
                returnType: typeof(string),
                declaringType: typeof(MapLocationDetailsPage),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Stays null unless the location names a featured image, and then the Image bound to it
        /// shows nothing.
        /// </summary>
        public static readonly BindableProperty FeaturedImageSourceProperty =
            BindableProperty.Create(
                propertyName: "FeaturedImageSource",
                returnType: typeof(FileImageSource),
                declaringType: typeof(MapLocationDetailsPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The constructor puts icons straight into each button's Source, not into this property or
        /// the three icon properties that follow.
        /// </summary>
        public static readonly BindableProperty AddressIconSourceProperty =
            BindableProperty.Create(
                propertyName: "AddressIconSource",
                returnType: typeof(FileImageSource),
                declaringType: typeof(MapLocationDetailsPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty UrlIconSourceProperty =
           BindableProperty.Create(
               propertyName: "UrlIconSource",
               returnType: typeof(FileImageSource),
               declaringType: typeof(MapLocationDetailsPage),
               defaultValue: null,
               defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty PhoneIconSourceProperty =
           BindableProperty.Create(
               propertyName: "PhoneIconSource",
               returnType: typeof(FileImageSource),
               declaringType: typeof(MapLocationDetailsPage),
               defaultValue: null,
               defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty SubmapIconSourceProperty =
           BindableProperty.Create(
               propertyName: "SubmapIconSource",
               returnType: typeof(FileImageSource),
               declaringType: typeof(MapLocationDetailsPage),
               defaultValue: null,
               defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Holds the MapLocation passed to the constructor, and OnSubMapClick reads its child map
        /// id. It stays null when the page is built with no location.
        /// </summary>
        public static readonly BindableProperty LocationProperty =
            BindableProperty.Create(
                propertyName: "LocationList",
                returnType: typeof(MapLocation),
                declaringType: typeof(MapLocationDetailsPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Chains to the main constructor with null. The page then gets its icons and no location
        /// data.
        /// </summary>
        public MapLocationDetailsPage()
            : this(null)
        {
        }

        /// <summary>
        /// The null-conditional gives the base page a null description source when no location is
        /// passed.
        /// </summary>
        public MapLocationDetailsPage(MapLocation mapLocation)
            : base(mapLocation?.MapLocationDescriptionSource)
        {
            // Must run before the lines below, because it creates AddressButton, UrlButton and the
            // other named controls they use.
            InitializeComponent();

            //Set the icons from the styles dictionary
            AddressButton.Source = new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(Dynamic.DynamicStyles.MapLocationDetailsAddressIconImage, false) };
            UrlButton.Source = new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(Dynamic.DynamicStyles.MapLocationDetailsUrlIconImage, false) };
            PhoneButton.Source = new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(Dynamic.DynamicStyles.MapLocationDetailsPhoneIconImage, false) };
            SubmapButton.Source = new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(Dynamic.DynamicStyles.MapLocationDetailsSubmapImage, false) };

            // The icons are already set at this point, so a page without a location still shows
            // them on its buttons.
            if (mapLocation == null)
            {
                return;
            }

            // Stored in the bindable property so the click handlers can reach the location after
            // construction.
            Location = mapLocation;

            // Sets the page's own Title and not LocationTitle, which keeps its empty default.
            Title = Location.MapLocationLabel;

            //Address section
            if (string.IsNullOrEmpty(Location.MapLocationAddress))
            {
                // A null or empty address hides the button, and LocationAddress keeps its empty
                // default.
                AddressButton.IsVisible = false;
            }
            else
            {
                LocationAddress = Location.MapLocationAddress;
            }

            //Url section
            if (string.IsNullOrEmpty(Location.MapLocationUrl))
            {
                UrlButton.IsVisible = false;
            }
            else
            {
                LocationUrl = Location.MapLocationUrl;
            }

            //Phone section
            if (string.IsNullOrEmpty(Location.MapLocationPhoneNumber))
            {
                PhoneButton.IsVisible = false;
            }
            else
            {
                LocationPhone = Location.MapLocationPhoneNumber;
            }

            //Sub map
            if (Location.MapLocationChildMapId == Guid.Empty)
            {
                SubmapButton.IsVisible = false;
            }

            //Description section
            if (string.IsNullOrEmpty(mapLocation.MapLocationDescriptionSource))
            {
                // Checks the constructor argument, which is the same object as Location. Without a
                // description source the web view is hidden and nothing is loaded into it.
                DescriptionWebview.IsVisible = false;
            }

            //Featured Image
            if (string.IsNullOrEmpty(Location.MapLocationFeaturedImage))
            {
                FeaturedImage.IsVisible = false;
            }
            else
            {
                // The image path goes through the same relative-to-full conversion as the icons,
                // and the Image control picks it up through its binding to FeaturedImageSource.
                FeaturedImageSource = new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(Location.MapLocationFeaturedImage, false) };
            }
        }

        /// <summary>
        /// Gives the base page the XAML web view, which it uses to display the description source.
        /// </summary>
        protected override InterfaceWebView WebView
        {
            get
            {
                return DescriptionWebview;
            }
        }

        protected void OnAddressClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This is an async void event handler, so the try/catch is the only place its failures are
        /// handled. Any exception from building or calling the Phone ends in an alert.
        /// </summary>
        protected async void OnPhoneClick(object sender, EventArgs e)
        {
            try
            {
                new Phone()
                {
                    PhoneNumber = LocationPhone
                }.Call();
            }
            catch (Exception ex)
            {
                string messageToDisplay = "There was an error retrieving the number of the call";
                // In a debug build this gives, for example, "There was an error retrieving the
                // number of the call: " followed by the exception text. Otherwise it gives the
                // same text ending in ". Please contact support.".
                messageToDisplay += WelrodexShared.IsDebug ? ": " + ex.Message : ". Please contact support.";
                await DisplayAlert("Error", messageToDisplay, "OK");
            }
        }

        /// <summary>
        /// Wraps LocationUrl in a Page model and passes Navigation.PushAsync to its OnClick, which
        /// decides what page gets pushed. The call is awaited so that failures reach the catch
        /// block.
        /// </summary>
        protected async void OnUrlClick(object sender, EventArgs e)
        {
            try
            {
                //Get the Page object for the url
                await new Data.Models.Page()
                {
                    PageSource = LocationUrl
                }.OnClick(Navigation.PushAsync);
            }
            catch (Exception ex)
            {
                string messageToDisplay = "There was an error navigating to the website";
                // Uses the same message pattern as the phone handler: the exception text appears
                // only when IsDebug is true.
                messageToDisplay += WelrodexShared.IsDebug ? ": " + ex.Message : ". Please contact support.";
                await DisplayAlert("Error", messageToDisplay, "OK");
            }
        }

        /// <summary>
        /// First loads the child map by MapLocationChildMapId, then lets the map push its own page.
        /// An exception in either awaited step falls into the catch block.
        /// </summary>
        protected async void OnSubMapClick(object sender, EventArgs e)
        {
            try
            {
                //Get the sub map
                Map map = await MapLib.GetMapAsync(Location.MapLocationChildMapId);

                //Open the page.
                await map.OnClick(Navigation.PushAsync);
            }
            catch (Exception ex)
            {
                string messageToDisplay = "There was an error getting locations";
                // Uses the same message pattern again: the exception text in debug builds,
                // otherwise a request to contact support.
                messageToDisplay += WelrodexShared.IsDebug ? ": " + ex.Message : ". Please contact support.";
                await DisplayAlert("Error", messageToDisplay, "OK");
            }
        }

        /// <summary>
        /// A CLR wrapper over LocationPhoneProperty. This pattern is repeated for every property
        /// below, so bindings and code read the same stored value.
        /// </summary>
        public string LocationPhone
        {
            get
            {
                return (string)GetValue(LocationPhoneProperty);
            }

            set
            {
                SetValue(LocationPhoneProperty, value);
            }
        }

        public string LocationAddress
        {
            get
            {
                return (string)GetValue(LocationAddressProperty);
            }

            set
            {
                SetValue(LocationAddressProperty, value);
            }
        }

        public string LocationUrl
        {
            get
            {
                return (string)GetValue(LocationUrlProperty);
            }

            set
            {
                SetValue(LocationUrlProperty, value);
            }
        }

        /// <summary>
        /// Nothing in this page sets this value, so it stays at its empty default.
        /// </summary>
        public string LocationTitle
        {
            get
            {
                return (string)GetValue(LocationTitleProperty);
            }

            set
            {
                SetValue(LocationTitleProperty, value);
            }
        }

        public FileImageSource FeaturedImageSource
        {
            get
            {
                return (FileImageSource)GetValue(FeaturedImageSourceProperty);
            }

            set
            {
                SetValue(FeaturedImageSourceProperty, value);
            }
        }

        public FileImageSource AddressIconSource
        {
            get
            {
                return (FileImageSource)GetValue(AddressIconSourceProperty);
            }

            set
            {
                SetValue(AddressIconSourceProperty, value);
            }
        }

        public FileImageSource UrlIconSource
        {
            get
            {
                return (FileImageSource)GetValue(UrlIconSourceProperty);
            }

            set
            {
                SetValue(UrlIconSourceProperty, value);
            }
        }

        public FileImageSource PhoneIconSource
        {
            get
            {
                return (FileImageSource)GetValue(PhoneIconSourceProperty);
            }

            set
            {
                SetValue(PhoneIconSourceProperty, value);
            }
        }

        public FileImageSource SubmapIconSource
        {
            get
            {
                return (FileImageSource)GetValue(SubmapIconSourceProperty);
            }

            set
            {
                SetValue(SubmapIconSourceProperty, value);
            }
        }

        /// <summary>
        /// Reads and writes LocationProperty. Callers get null when the page was built without a
        /// location.
        /// </summary>
        public MapLocation Location
        {
            get
            {
                return (MapLocation)GetValue(LocationProperty);
            }

            set
            {
                SetValue(LocationProperty, value);
            }
        }
    }
}
