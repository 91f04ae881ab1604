// Stand-in for CommunityToolkit.Maui (not served here): tints an image's icon; without a platform renderer this colours font icons (FontImageSource).
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Behaviors;

public class IconTintColorBehavior : Behavior<View>
{
    public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(IconTintColorBehavior), null,
        propertyChanged: (bindable, _, _) => ((IconTintColorBehavior)bindable).ApplyTintColor());

    View? view;

    public Color? TintColor
    {
        get => (Color?)GetValue(TintColorProperty);
        set => SetValue(TintColorProperty, value);
    }

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);
        view = bindable;
        view.PropertyChanged += OnViewPropertyChanged;
        ApplyTintColor();
    }

    protected override void OnDetachingFrom(View bindable)
    {
        bindable.PropertyChanged -= OnViewPropertyChanged;
        view = null;
        base.OnDetachingFrom(bindable);
    }

    void OnViewPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == Image.SourceProperty.PropertyName || e.PropertyName == ImageButton.SourceProperty.PropertyName)
        {
            ApplyTintColor();
        }
    }

    void ApplyTintColor()
    {
        var source = view switch
        {
            Image image => image.Source,
            ImageButton imageButton => imageButton.Source,
            _ => null
        };

        // Only FontImageSource icons are tinted here, by setting their Color; other image sources
        // stay as they are, while the toolkit's behavior tints the platform image.
        if (source is FontImageSource fontImageSource && TintColor is not null)
        {
            fontImageSource.Color = TintColor;
        }
    }
}
