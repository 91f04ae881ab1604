/*
 * Android styling for search bars: a mapper entry appended to the MAUI search bar handler finds
 * every ImageView in the native view and tints it light grey at about three-quarters opacity (191
 * of 255).
 */
using Android.Graphics;
using Android.Widget;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Welrodex.Extensions;

public static class SearchBarExtensions
{
    public static void ConfigurePlatformSearchBar()
    {
        ConfigureSearchBarIconColor();
    }

    static void ConfigureSearchBarIconColor()
    {
        SearchBarHandler.Mapper.AppendToMapping("LightSearch", (h, v) =>
        {
            var icons = h.PlatformView.GetChildrenOfType<ImageView>();
            foreach (var icon in icons)
            {
                icon.SetColorFilter(Android.Graphics.Color.Argb(191, 222, 226, 230));
            }
        });
    }
}
