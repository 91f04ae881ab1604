// Stand-in for Telerik UI for .NET MAUI (not served here): a Border whose BorderThickness and CornerRadius set its stroke (TelerikStyles.xaml names both).
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Telerik.Maui.Controls;

public class RadBorder : Border
{
    public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(RadBorder), default(Thickness),
        propertyChanged: (bindable, _, newValue) =>
        {
            if (bindable is RadBorder border)
            {
                var thickness = (Thickness)newValue;
                // One stroke as wide as the widest side: 1,0,1,4 draws 4 all round, where
                // Telerik's RadBorder gives each side its own width.
                border.StrokeThickness = Math.Max(Math.Max(thickness.Left, thickness.Right), Math.Max(thickness.Top, thickness.Bottom));
            }
        });

    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(RadBorder), default(CornerRadius),
        propertyChanged: (bindable, _, newValue) =>
        {
            if (bindable is RadBorder border)
            {
                border.StrokeShape = new RoundRectangle { CornerRadius = (CornerRadius)newValue };
            }
        });

    public Thickness BorderThickness
    {
        get => (Thickness)GetValue(BorderThicknessProperty);
        set => SetValue(BorderThicknessProperty, value);
    }

    public CornerRadius CornerRadius
    {
        get => (CornerRadius)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }
}
