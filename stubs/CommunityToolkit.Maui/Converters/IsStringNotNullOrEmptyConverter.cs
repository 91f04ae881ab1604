// Stand-in for CommunityToolkit.Maui (not served here): true when the value is a string that is not null or empty.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

public class IsStringNotNullOrEmptyConverter : BaseConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);
}
