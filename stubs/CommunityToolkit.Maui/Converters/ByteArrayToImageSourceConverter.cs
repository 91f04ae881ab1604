// Stand-in for CommunityToolkit.Maui (not served here): shows image bytes as an ImageSource.
using System.Globalization;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Converters;

public class ByteArrayToImageSourceConverter : BaseConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not byte[] bytes)
        {
            return null;
        }

        return ImageSource.FromStream(() => new MemoryStream(bytes));
    }
}
