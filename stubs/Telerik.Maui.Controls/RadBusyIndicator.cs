// Stand-in for Telerik UI for .NET MAUI (not served here): a busy indicator built on ActivityIndicator (IsBusy runs it; the animation colour and size are its own).
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Telerik.Maui.Controls;

public class RadBusyIndicator : ActivityIndicator
{
    public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator), false,
        propertyChanged: (bindable, _, newValue) => ((RadBusyIndicator)bindable).IsRunning = (bool)newValue);

    /// <summary>
    /// Stored only and never read, so every type shows the same ActivityIndicator spinner, unlike
    /// Telerik's indicator, which draws the chosen animation.
    /// </summary>
    public static readonly BindableProperty AnimationTypeProperty = BindableProperty.Create(nameof(AnimationType), typeof(AnimationType), typeof(RadBusyIndicator), AnimationType.Animation1);

    public static readonly BindableProperty AnimationContentColorProperty = BindableProperty.Create(nameof(AnimationContentColor), typeof(Color), typeof(RadBusyIndicator), null,
        propertyChanged: (bindable, _, newValue) => ((RadBusyIndicator)bindable).Color = (Color)newValue);

    public static readonly BindableProperty AnimationContentHeightRequestProperty = BindableProperty.Create(nameof(AnimationContentHeightRequest), typeof(double), typeof(RadBusyIndicator), -1d,
        propertyChanged: (bindable, _, newValue) => ((RadBusyIndicator)bindable).HeightRequest = (double)newValue);

    public static readonly BindableProperty AnimationContentWidthRequestProperty = BindableProperty.Create(nameof(AnimationContentWidthRequest), typeof(double), typeof(RadBusyIndicator), -1d,
        propertyChanged: (bindable, _, newValue) => ((RadBusyIndicator)bindable).WidthRequest = (double)newValue);

    public bool IsBusy
    {
        get => (bool)GetValue(IsBusyProperty);
        set => SetValue(IsBusyProperty, value);
    }

    public AnimationType AnimationType
    {
        get => (AnimationType)GetValue(AnimationTypeProperty);
        set => SetValue(AnimationTypeProperty, value);
    }

    public Color? AnimationContentColor
    {
        get => (Color?)GetValue(AnimationContentColorProperty);
        set => SetValue(AnimationContentColorProperty, value);
    }

    public double AnimationContentHeightRequest
    {
        get => (double)GetValue(AnimationContentHeightRequestProperty);
        set => SetValue(AnimationContentHeightRequestProperty, value);
    }

    public double AnimationContentWidthRequest
    {
        get => (double)GetValue(AnimationContentWidthRequestProperty);
        set => SetValue(AnimationContentWidthRequestProperty, value);
    }
}
