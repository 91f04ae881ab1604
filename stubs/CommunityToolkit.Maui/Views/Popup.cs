// Stand-in for CommunityToolkit.Maui (not served here): a popup view that is open over a page until closed; with no platform it is listed in OpenPopups.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Views;

public class Popup : ContentView
{
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(Popup), null,
        propertyChanged: (bindable, _, newValue) => ((Popup)bindable).BackgroundColor = (Color)newValue);

    public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(Size), typeof(Popup), Size.Zero,
        propertyChanged: (bindable, _, newValue) =>
        {
            var popup = (Popup)bindable;
            var size = (Size)newValue;
            popup.WidthRequest = size.Width > 0 ? size.Width : -1;
            popup.HeightRequest = size.Height > 0 ? size.Height : -1;
        });

    public static readonly BindableProperty CanBeDismissedByTappingOutsideOfPopupProperty = BindableProperty.Create(nameof(CanBeDismissedByTappingOutsideOfPopup), typeof(bool), typeof(Popup), true);

    static readonly List<Popup> openPopups = new();

    TaskCompletionSource? closed;

    /// <summary>The popups open now, the last one on top (what a platform would show over the page).</summary>
    public static IReadOnlyList<Popup> OpenPopups => openPopups;

    public Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    public Size Size
    {
        get => (Size)GetValue(SizeProperty);
        set => SetValue(SizeProperty, value);
    }

    public bool CanBeDismissedByTappingOutsideOfPopup
    {
        get => (bool)GetValue(CanBeDismissedByTappingOutsideOfPopupProperty);
        set => SetValue(CanBeDismissedByTappingOutsideOfPopupProperty, value);
    }

    /// <summary>Opens the popup over <paramref name="page"/>; the task ends when the popup is closed.</summary>
    internal Task Open(Page? page)
    {
        closed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        Parent = page;
        openPopups.Add(this);
        return closed.Task;
    }

    public void Close()
    {
        if (!openPopups.Remove(this))
        {
            return;
        }

        Parent = null;
        closed?.TrySetResult();
    }

    public Task CloseAsync()
    {
        Close();
        return Task.CompletedTask;
    }
}
