/*
 * Turns tokens from the styles file into typed Xamarin.Forms values. Each GetDynamic method first
 * reduces its token to one string through GetSegmentedValue. That step picks the entry for the
 * current idiom, platform or screen density and resolves "$name" constants. The method then parses
 * the string, falling back to its own default when the token is null, empty or unparseable.
 * LoadAccordionStyle and the string overload of GetSegmentedValue depend on the Constants,
 * StylesContainer and HasInitialized state that GetEmbeddedStyles sets, and they return early or
 * hand back their input until it has run. CacheNewBackgroundImagePath stores in
 * CachedBackgroundImagePath the path returned by HtmlResourcesHelper, choosing by role when role
 * filtering applies.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using WELRODEX.Settings;
using WELRODEX.Forms.Components;
using WELRODEX.Abstractions;

namespace WELRODEX.Dynamic {
    public static partial class DynamicStyles {

        /// <summary>
        /// GetEmbeddedStyles skips entries without a targetType, so accordion styles are built here
        /// when requested.
        /// </summary>
        public static void LoadAccordionStyle (string styleId) {
            // Returns early before GetEmbeddedStyles has run or when there is no resource
            // dictionary.
            if (!HasInitialized || StylesContainer == null || Application.Current.Resources == null)
                return;

            // SelectToken takes a JSONPath, so a plain id picks a top-level style and a dotted id
            // walks nested objects. An unknown id adds nothing.
            var jStyle = ((JToken)StylesContainer)?.SelectToken (styleId);
            if (jStyle != null) {
                // Creating the Accordion style
                var newStyle = new Style (typeof (Accordion));
                // A missing key gives a null token, so that setter falls back to black or to
                // SeparatorVisibility.Default.
                newStyle.Setters.Add (new Setter () { Property = Accordion.BackgroundColorProperty, Value = GetDynamicColor (jStyle.SelectToken ("backgroundColor"), Constants) });
                newStyle.Setters.Add (new Setter () { Property = Accordion.SeparatorColorProperty, Value = GetDynamicColor (jStyle.SelectToken ("separatorColor"), Constants) });
                newStyle.Setters.Add (new Setter () { Property = Accordion.SeparatorVisibilityProperty, Value = GetDynamicSeparatorVisibility (jStyle.SelectToken ("separatorVisibility"), Constants) });
                var newStyleInfo = new { name = styleId, style = newStyle };
                //putting the style object into resource and replacing old one.
                if (Application.Current.Resources.ContainsKey (newStyleInfo.name))
                    Application.Current.Resources.Remove (newStyleInfo.name);
                // Any existing entry is removed first so a repeated call replaces the style
                // instead of adding a duplicate key.
                Application.Current.Resources.Add (newStyleInfo.name, newStyleInfo.style);
            }
        }

        /// <summary>
        /// A scalar is passed back unchanged. Any other non-object token, such as an array, gives
        /// null.
        /// </summary>
        private static JToken GeDeviceSegmentation(JToken obj) {
            if (obj == null)
                return null;
            if (obj.GetType() == typeof(JObject)) {
                JToken newObj = null;
                // Only the exact spellings phone/Phone/PHONE and tablet/Tablet/TABLET match. Any
                // other idiom gives null, so GetSegmentedValue moves on to the platform check.
                switch (Device.Idiom) {
                    case TargetIdiom.Phone:
                        newObj = obj["phone"] ?? obj["Phone"] ?? obj["PHONE"];
                        break;
                    case TargetIdiom.Tablet:
                        newObj = obj["tablet"] ?? obj["Tablet"]  ?? obj["TABLET"];
                        break;
                }
                return newObj;
            }
            else if (obj.GetType() == typeof(JValue)) {
                return obj;
            }
            else
                return null;
        }

        private static JToken GeOSSegmentation(JToken obj) {
            if (obj == null)
                return null;
            if (obj.GetType() == typeof(JObject)) {
                // RuntimePlatform is tried as is, in lower case and in upper case. So "ios" or
                // "IOS" match "iOS", but a mixed spelling such as "Ios" does not.
                return obj[Device.RuntimePlatform] ?? obj[Device.RuntimePlatform.ToLower()] ?? obj[Device.RuntimePlatform.ToUpper()];
            }
            else if (obj.GetType() == typeof(JValue)) {
                return obj;
            }
            else
                return null;
        }

        private static JToken GeDensitySegmentation(JToken obj) {
            if (obj == null)
                return null;
            if (obj.GetType() == typeof(JObject)) {
                JToken newObj = null;
                // Density choices must sit under a nested "density" object; without one the lookup
                // gives null.
                var density = obj["density"] ?? obj["Density"] ?? obj["DENSITY"];
                if (density == null || density.GetType() != typeof(JObject)) {
                    return null;
                }
                // The current density comes from the platform's INativeOperations implementation
                // registered with DependencyService.
                var currentDensity = DependencyService.Get<INativeOperations>().GetScreenDensity();
                switch (currentDensity) {
                    case ScreenDensity.x1:
                        newObj = density["x1"] ?? density["X1"];
                        break;
                    case ScreenDensity.x2:
                        newObj = density["x2"] ?? density["X2"];
                        break;
                    case ScreenDensity.x3:
                        newObj = density["x3"] ?? density["X3"];
                        break;
                    // The numeric densities match only their number as a key, for example "400".
                    case ScreenDensity.Density280:
                        newObj = density["280"];
                        break;
                    case ScreenDensity.Density360:
                        newObj = density["360"];
                        break;
                    case ScreenDensity.Density400:
                        newObj = density["400"];
                        break;
                    case ScreenDensity.Density420:
                        newObj = density["420"];
                        break;
                    case ScreenDensity.Density560:
                        newObj = density["560"];
                        break;
                    case ScreenDensity.DensityLow:
                        newObj = density["low"] ?? density["Low"] ?? density["LOW"];
                        break;
                    case ScreenDensity.DensityDefault:
                        newObj = density["medium"] ?? density["Medium"] ?? density["MEDIUM"];
                        break;
                    case ScreenDensity.DensityTv:
                        newObj = density["tv"] ?? density["Tv"] ?? density["TV"];
                        break;
                    case ScreenDensity.DensityHigh:
                        newObj = density["high"] ?? density["High"] ?? density["HIGH"];
                        break;
                    case ScreenDensity.DensityXhigh:
                        newObj = density["xhigh"] ?? density["Xhigh"] ?? density["XHIGH"];
                        break;
                    case ScreenDensity.DensityXxhigh:
                        newObj = density["xxhigh"] ?? density["Xxhigh"] ?? density["XXHIGH"];
                        break;
                    case ScreenDensity.DensityXxxhigh:
                        newObj = density["xxxhigh"] ?? density["Xxxhigh"] ?? density["XXXHIGH"];
                        break;
                }
                // When the device's density has no key, or isn't one of the listed cases, the
                // "default" entry is used. Example: {"density": {"x2": "14", "default": "12"}}
                // gives "12" on an x3 screen.
                if (newObj == null) {
                    newObj = density["default"] ?? density["Default"] ?? density["DEFAULT"];
                }
                return newObj;
            }
            else if (obj.GetType() == typeof(JValue)) {
                return obj;
            }
            else
                return null;
        }

        /// <summary>
        /// Resolves a plain string such as "$primary" against the loaded constants. Before
        /// initialization, or with no constants, the input comes back untouched.
        /// </summary>
        public static string GetSegmentedValue(string val) {
            if (string.IsNullOrEmpty(val) || !HasInitialized || Constants == null || Constants.Count <= 0)
                return val;
            try {
                // Wrapping the text in single quotes makes JToken.Parse produce a string JValue,
                // which then goes through constant lookup. Text that fails to parse, such as text
                // containing a single quote, is returned as given.
                return GetSegmentedValue(JToken.Parse($"'{val}'"), Constants);
            } catch (System.Exception) {
                return val;
            }
        }

		/// <summary>
		/// Without constants the result is an empty string. An id missing from the constants gives
		/// a null token, and segmentation turns that into null.
		/// </summary>
		private static string GetConstantValue(string id, JContainer constantsDict = null ) {
			if (constantsDict == null)
				return string.Empty;
			
			// Only one leading "$" is removed, so "$$x" looks up "$x".
			if (id.StartsWith ("$")) {
				// removing the first "$" character
				id = id.Substring(1);
			}

			// The constant is segmented in turn, so it may be an idiom, platform or density
			// object, or point on to another "$name".
			return GetSegmentedValue( constantsDict[id], constantsDict );
		}

        /// <summary>
        /// A null token gives an empty string, but an object with no matching segment still yields
        /// null.
        /// </summary>
        public static string GetDynamicString(JToken stringObj, JContainer constantsDict = null) {
            if (stringObj == null)
                return string.Empty;
            return GetSegmentedValue(stringObj, constantsDict);
        }

        /// <summary>
        /// -1 is the fallback when the token is missing, empty or not an integer.
        /// </summary>
        public static int GetDynamicInt(JToken stringObj, JContainer constantsDict = null) {
            return GetDynamicInt(stringObj, -1, constantsDict);
        }

        public static int GetDynamicInt(JToken stringObj, int defaultValue, JContainer constantsDict = null) {
            if (stringObj == null)
                return defaultValue;
            var converttedValue = GetSegmentedValue(stringObj, constantsDict);
            if (string.IsNullOrEmpty(converttedValue))
                return defaultValue;
            else {
                int parsedVal;
                // int.TryParse rejects decimals, so a JSON 12.5 (text "12.5") gives the default.
                return int.TryParse(converttedValue, out parsedVal) ? parsedVal : defaultValue;
            }
        }
        /// <summary>
        /// -1 is the fallback when the token is missing, empty or not a number.
        /// </summary>
        public static double GetDynamicDouble(JToken stringObj, JContainer constantsDict = null) {
            return GetDynamicDouble(stringObj, -1, constantsDict);
        }

        public static double GetDynamicDouble(JToken stringObj, double defaultValue, JContainer constantsDict = null) {
            if (stringObj == null)
                return defaultValue;
            var converttedValue = GetSegmentedValue(stringObj, constantsDict);
            if (string.IsNullOrEmpty(converttedValue))
                return defaultValue;
            else {
                double parsedVal;
                // Text that isn't a number, such as "auto", gives the default.
                return double.TryParse(converttedValue, out parsedVal) ? parsedVal : defaultValue;
            }
        }

        public static bool GetDynamicBool(JToken stringObj, JContainer constantsDict = null) {
            if (stringObj == null)
                return false;
            var converttedValue = GetSegmentedValue(stringObj, constantsDict);
            if (string.IsNullOrEmpty(converttedValue))
                return false;
            else {
                bool parsedVal;
                // A JSON true arrives as "True" and a string "true" as "true"; bool.TryParse
                // accepts both. Text such as "1" or "yes" gives false.
                return bool.TryParse(converttedValue, out parsedVal) ? parsedVal : false;
            }
        }

        public static SeparatorVisibility GetDynamicSeparatorVisibility(JToken token, JContainer constantsDict = null) {
            if (token == null)
                return SeparatorVisibility.Default;
            var valueStr = GetSegmentedValue(token, constantsDict);
            if (string.IsNullOrEmpty(valueStr))
                return SeparatorVisibility.Default;

            var trimmedLower = valueStr.Trim().ToLower();
            // Only "none" or "false" hides separators, ignoring case and surrounding spaces. Any
            // other text gives Default.
            return (trimmedLower == "none" || trimmedLower == "false") ? SeparatorVisibility.None : SeparatorVisibility.Default;
        }

        public static Aspect GetDynamicAspect(JToken token, JContainer constantsDict = null) {
            if (token == null)
                return Aspect.Fill;
            var valueStr = GetSegmentedValue(token, constantsDict);
            if (string.IsNullOrEmpty(valueStr))
                return Aspect.Fill;

            // Unknown names map to Fill, including "stretchToFill".
            switch (valueStr.Trim().ToLower()) {
                case "aspectfill":
                    return Aspect.AspectFill;
                case "aspectfit":
                    return Aspect.AspectFit;
                default:
                    //"stretchToFill"
                    return Aspect.Fill;
            }
        }

        public static FontAttributes GetDynamicFontAttributes(JToken stringObj, JContainer constantsDict = null) {
            if (stringObj == null)
                return FontAttributes.None;
            var converttedValue = GetSegmentedValue(stringObj, constantsDict);
            if (string.IsNullOrEmpty(converttedValue))
                return FontAttributes.None;
            else {
                // Only one attribute is read. Combined text such as "bold,italic" gives None.
                switch (converttedValue.Trim().ToLower()) {
                    case "bold":
                        return FontAttributes.Bold;
                    case "italic":
                        return FontAttributes.Italic;
                    default:
                        return FontAttributes.None;
                }
            }
        }

        public static TextAlignment GetDynamicTextAlignment(JToken stringObj, JContainer constantsDict = null) {
            return GetDynamicTextAlignment(stringObj, TextAlignment.Start, constantsDict);
        }

        /// <summary>
        /// convert the value to a TextAlignment object, use "defaultValue" if the string value isn't found. 
        /// </summary>
        /// <returns>The dynamic text alignment.</returns>
        /// <param name="stringObj">String object.</param>
        /// <param name="constantsDict">Constants dict.</param>
        public static TextAlignment GetDynamicTextAlignment(JToken stringObj, TextAlignment defaultValue, JContainer constantsDict = null) {
            if (stringObj == null)
                return defaultValue;
            var converttedValue = GetSegmentedValue(stringObj, constantsDict);
            if (string.IsNullOrEmpty(converttedValue))
                return defaultValue;
            else {
                // Unknown names return the caller's default, which the short overload sets to
                // Start.
                switch (converttedValue.Trim().ToLower()) {
                    case "start":
                        return TextAlignment.Start;
                    case "end":
                        return TextAlignment.End;
                    case "center":
                        return TextAlignment.Center;
                    default:
                        return defaultValue;
                }
            }
        }

        public static LayoutOptions GetDynamicLayoutOptions(JToken stringObj, JContainer constantsDict = null) {
            if (stringObj == null)
                return LayoutOptions.Fill;
            var converttedValue = GetSegmentedValue(stringObj, constantsDict);
            if (string.IsNullOrEmpty(converttedValue))
                return LayoutOptions.Fill;
            else {
                // Matching ignores case and surrounding spaces, so " CenterAndExpand " gives
                // CenterAndExpand. Anything unrecognised gives Fill.
                switch (converttedValue.Trim().ToLower()) {
                    case "start":
                        return LayoutOptions.Start;
                    case "startandexpand":
                        return LayoutOptions.StartAndExpand;
                    case "center":
                        return LayoutOptions.Center;
                    case "centerandexpand":
                        return LayoutOptions.CenterAndExpand;
                    case "end":
                        return LayoutOptions.End;
                    case "endandexpand":
                        return LayoutOptions.EndAndExpand;
                    case "fill":
                        return LayoutOptions.Fill;
                    case "fillandexpand":
                        return LayoutOptions.FillAndExpand;
                    default:
                        return LayoutOptions.Fill;
                }
            }
        }

        public static double GetDynamicFontSize(JToken stringObj, JContainer constantsDict = null) {
            if (stringObj == null) {
                // FontSizeConverter accepts named sizes such as "Small" or "Large" as well as
                // plain numbers. A missing token uses the Medium size.
                return (double)(new FontSizeConverter()).ConvertFromInvariantString("Medium");
            }
            var converttedValue = GetSegmentedValue(stringObj, constantsDict);
            try {
                // Any exception from the conversion falls back to Medium through the catch.
                return ((double)(new FontSizeConverter()).ConvertFromInvariantString(converttedValue));
            } catch (System.Exception) {
                return (double)(new FontSizeConverter()).ConvertFromInvariantString("Medium");
            }
        }

        public static string GetDynamicFontFamily(JToken stringObj, JContainer constantsDict = null) {
            if (stringObj == null) {
                // A missing token gives the default family from Font.Default.
                return Font.Default.FontFamily;
            }
            return GetSegmentedValue(stringObj, constantsDict);
        }

        public static Thickness GetDynamicThickness(JToken thicknessStringObj, JContainer constantsDict = null) {
            if (thicknessStringObj == null)
                return new Thickness();
            var converttedValue = GetSegmentedValue(thicknessStringObj, constantsDict);

            if (string.IsNullOrEmpty(converttedValue))
                return new Thickness();
            // The number of comma-separated parts decides the shape. A non-numeric part, or a
            // count other than 1, 2 or 4, gives a zero Thickness.
            var split = converttedValue.Split(',');
            var splitSize = split.Length;
            double left, top, right, bottom;
            switch (splitSize) {
                // "8" gives 8 on every side.
                case 1:
                    // one total size
                    return double.TryParse(split[0].Trim(), out left) ? new Thickness(left) : new Thickness();
                // "10, 5" gives 10 left and right and 5 top and bottom.
                case 2:
                    // horizontal and vertical size
                    return (double.TryParse(split[0].Trim(), out left) && double.TryParse(split[1].Trim(), out top)) ? new Thickness(left, top) : new Thickness();
                // "1,2,3,4" gives left 1, top 2, right 3 and bottom 4.
                case 4:
                    // left, top, right, bottom size
                    return (double.TryParse(split[0].Trim(), out left) && double.TryParse(split[1].Trim(), out top) && double.TryParse(split[2].Trim(), out right) && double.TryParse(split[3].Trim(), out bottom)) ? new Thickness(left, top, right, bottom) : new Thickness();
                default:
                    //invalid value.
                    return new Thickness();
            }
        }

        public static Color GetDynamicColor(JToken colorStringObj, JContainer constantsDict = null) {
            // The token overloads default to black; the string overloads below default to
            // Color.Default.
            return GetDynamicColor(colorStringObj, Color.Black, constantsDict);
        }

        public static Color GetDynamicColor(JToken colorStringObj, Color defaultColor, JContainer constantsDict = null) {
            if (colorStringObj == null)
                return defaultColor;
            // Segmentation runs first, so "$primary" or a per-platform object is reduced to colour
            // text before parsing.
            return GetDynamicColor(GetSegmentedValue(colorStringObj, constantsDict), defaultColor);
        }

        public static Color GetDynamicColor(string colorString) {
            return GetDynamicColor(colorString, Color.Default);
        }

        public static Color GetDynamicColor(string colorString, Color defaultColor) {
            if (string.IsNullOrEmpty(colorString))
                return defaultColor;
            // Only text starting with "#" (hex) or "rgb" (rgb()/rgba()) is parsed. Names such as
            // "red" give the default.
            if (colorString.StartsWith("#")) {
                return Color.FromHex(colorString);
            } else if (colorString.StartsWith("rgb")) {
                //convert from rgb table color value
                var rgbValues = colorString.Split(new string[] { "rgb(", "rgba(", ",", ")" }, System.StringSplitOptions.RemoveEmptyEntries);
                // Splitting on "rgb(", "rgba(", commas and ")" leaves the numbers. "rgba(0, 0, 0,
                // 128)" becomes "0", " 0", " 0", " 128", and int.Parse allows the leading spaces,
                // giving black at about half opacity. A fractional alpha such as 0.5 throws, and
                // the catch returns the default.
                try {
                    // With four or more parts, the fourth is alpha on the 0–255 scale. With fewer
                    // than three, indexing throws and the catch returns the default.
                    if(rgbValues.Length > 3)
                        return Color.FromRgba(int.Parse(rgbValues[0]), int.Parse(rgbValues[1]), int.Parse(rgbValues[2]), int.Parse(rgbValues[3]));
                    else
                        return Color.FromRgb(int.Parse(rgbValues[0]), int.Parse(rgbValues[1]), int.Parse(rgbValues[2]));
                }catch (System.Exception) {
                    // ignore it and return default color
                }
                return defaultColor;
            } else {
                return defaultColor;
            }
        }

        /// <summary>
        /// Caches a new background image path.
        /// </summary>
		public static async Task CacheNewBackgroundImagePath () {

            // filtering only by users role right now as requested.
            if (ApplicationSettings.FilterContentByRoles && !string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) && !System.Guid.Parse(UserSettings.CurrentlySelectedRoleId).Equals(System.Guid.Empty)) {
                // Used when role filtering is on and a non-empty GUID is selected. The path comes
                // from the role-specific helper for that role.
                CachedBackgroundImagePath = await WebViews.HtmlResourcesHelper.GetRandomBackgroundImageForRole(new System.Guid(UserSettings.CurrentlySelectedRoleId));
            } else {
                // Used when role filtering is off or no role is selected.
                CachedBackgroundImagePath = await WebViews.HtmlResourcesHelper.GetRandomBackgroundImage();
            }
		}
	}
}
