// Reads Styles.json: "constants" (name: value), "properties" (DynamicStyles member: value) and "styles" (key: { "targetType", bindable property: value }).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PCLStorage;
using WELRODEX.Abstractions;
using WELRODEX.Utilities;
using Xamarin.Forms;
using XLabs.Ioc;

namespace WELRODEX.Dynamic
{
    public static partial class DynamicStyles
    {
        /// <summary>
        /// A value as a string after segmentation: an object picks its entry for the device idiom ("phone"/"tablet"),
        /// the platform ("Android"/"iOS") or the screen density ({"density": {"x2": ...}}), and "$name" names a constant.
        /// </summary>
        public static string GetSegmentedValue(JToken token, JContainer constantsDict)
        {
            // A null token gives null rather than an empty string. This includes the null that the
            // recursive call below receives when no segment matches.
            if (token == null)
                return null;

            // Objects are resolved by device idiom first, then by platform, then by density. The
            // first non-null pick is segmented again, so a "phone" entry can itself hold a
            // platform object or a "$name". An object with none of these keys gives null.
            if (token is JObject)
                return GetSegmentedValue(GeDeviceSegmentation(token) ?? GeOSSegmentation(token) ?? GeDensitySegmentation(token), constantsDict);

            // JSON scalars become text in the invariant culture, so 1.5 becomes "1.5" and true
            // becomes "True". Other tokens, such as arrays, become their JSON text.
            string value = token is JValue jValue ? Convert.ToString(jValue.Value, CultureInfo.InvariantCulture) : token.ToString();
            // "$primary" is replaced only when the constants hold a non-null "primary" entry;
            // otherwise the literal "$primary" is returned.
            bool namesConstant = value != null && value.StartsWith("$") && constantsDict?[value.Substring(1)] != null;
            return namesConstant ? GetConstantValue(value, constantsDict) : value;
        }

        /// <summary>
        /// Parses the styles file, sets the DynamicStyles members it names, and returns each style of a known target
        /// type (and those ICustomFunctionality adds) as { name, style } for the application's resources.
        /// </summary>
        public static async Task<List<dynamic>> GetEmbeddedStyles(string stylesJsonPath)
        {
            // When no file is returned, the method gives null rather than an empty list.
            IFile file = await FileSystem.Current.GetFileFromPathAsync(stylesJsonPath);
            if (file == null)
                return null;

            JObject root = JObject.Parse(await file.ReadAllTextAsync());
            // ConvertValue, LoadAccordionStyle and the string overload of GetSegmentedValue all
            // read Constants and StylesContainer. That is why both are assigned before any member
            // or style is converted. A missing section becomes an empty object.
            Constants = root["constants"] as JContainer ?? new JObject();
            StylesContainer = root["styles"] as JContainer ?? new JObject();
            // LoadAccordionStyle and the string overload of GetSegmentedValue return early until
            // this flag is set.
            HasInitialized = true;

            // A missing or non-object "properties" section sets nothing.
            foreach (JProperty property in (root["properties"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                SetMember(property.Name, property.Value);

            var styles = new List<dynamic>();
            // CreateStyle returns null for entries without a usable target type, so they are left
            // out here. They still stay in StylesContainer for LoadAccordionStyle.
            foreach (JProperty entry in ((JObject)StylesContainer).Properties())
            {
                Style style = CreateStyle(entry.Value as JObject);
                if (style != null)
                    styles.Add(new { name = entry.Name, style });
            }

            // When a resolved ICustomFunctionality returns styles, they are appended after the
            // file's own styles, named by their keys.
            var additional = Resolver.Resolve<ICustomFunctionality>()?.ParseAdditionalStyles(StylesContainer, Constants);
            foreach (var pair in additional ?? new List<KeyValuePair<string, Style>>())
                styles.Add(new { name = pair.Key, style = pair.Value });

            return styles;
        }

        static void SetMember(string name, JToken token)
        {
            // IgnoreCase lets "primaryColor" in JSON match a member spelled PrimaryColor.
            // NonPublic lets private static members be set too.
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
            PropertyInfo property = typeof(DynamicStyles).GetProperty(name, flags);
            // A property of that name wins over a field. A name matching neither is ignored.
            FieldInfo field = property == null ? typeof(DynamicStyles).GetField(name, flags) : null;
            Type type = property?.PropertyType ?? field?.FieldType;
            if (type == null)
                return;

            // The member name is passed on so that double members ending in "FontSize" accept
            // named sizes.
            object value = ConvertValue(type, name, token);
            if (property != null)
                property.SetValue(null, value);
            else
                field.SetValue(null, value);
        }

        /// <summary>
        /// { "targetType": "Label", "textColor": "$primary", "fontSize": "Large" } gives a Label style with those setters;
        /// entries without a target type (such as accordion styles loaded on demand) give none.
        /// </summary>
        static Style CreateStyle(JObject entry)
        {
            // A null entry, or one lacking "targetType", gives no type name and therefore no
            // style.
            string typeName = entry?["targetType"]?.Value<string>();
            // The name is first tried as a Xamarin.Forms type ("Label" finds Xamarin.Forms.Label).
            // It is then matched against every type in this assembly by short or full name.
            Type targetType = string.IsNullOrEmpty(typeName) ? null
                : typeof(Element).Assembly.GetType("Xamarin.Forms." + typeName) ?? typeof(DynamicStyles).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
            if (targetType == null)
                return null;

            var style = new Style(targetType);
            foreach (JProperty setter in entry.Properties().Where(p => p.Name != "targetType"))
            {
                // "textColor" becomes "TextColor", and the static field TextColorProperty is
                // looked up. FlattenHierarchy also finds inherited fields such as
                // BackgroundColorProperty.
                string name = char.ToUpperInvariant(setter.Name[0]) + setter.Name.Substring(1);
                var bindable = targetType.GetField(name + "Property", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty;
                // Keys with no matching bindable property add no setter. Values are converted to
                // the property's declared return type.
                if (bindable != null)
                    style.Setters.Add(new Setter { Property = bindable, Value = ConvertValue(bindable.ReturnType, name, setter.Value) });
            }
            return style;
        }

        static object ConvertValue(Type type, string name, JToken token)
        {
            // Exact types are checked in a fixed order. A type matching none falls through to the
            // enum check and then to plain text.
            if (type == typeof(Color)) return GetDynamicColor(token, Constants);
            if (type == typeof(bool)) return GetDynamicBool(token, Constants);
            if (type == typeof(int)) return GetDynamicInt(token, Constants);
            // Example: "fontSize": "Large" goes through FontSizeConverter, while "spacing": "6" is
            // parsed as a plain double.
            if (type == typeof(double)) return name.EndsWith("FontSize", StringComparison.OrdinalIgnoreCase) ? GetDynamicFontSize(token, Constants) : GetDynamicDouble(token, Constants);
            if (type == typeof(Thickness)) return GetDynamicThickness(token, Constants);
            if (type == typeof(LayoutOptions)) return GetDynamicLayoutOptions(token, Constants);
            if (type == typeof(FontAttributes)) return GetDynamicFontAttributes(token, Constants);
            if (type == typeof(TextAlignment)) return GetDynamicTextAlignment(token, Constants);
            if (type == typeof(Aspect)) return GetDynamicAspect(token, Constants);
            if (type == typeof(SeparatorVisibility)) return GetDynamicSeparatorVisibility(token, Constants);
            if (typeof(ImageSource).IsAssignableFrom(type)) return ImageSource.FromFile(WelrodexShared.RelativePathToFullPath(GetDynamicString(token, Constants)));
            // Enum names match ignoring case, so "wordWrap" gives LineBreakMode.WordWrap.
            if (type.IsEnum) return Enum.Parse(type, GetDynamicString(token, Constants), true);
            return GetDynamicString(token, Constants);
        }
    }
}
