// Stand-in for CommunityToolkit.Maui (not served here): true when the value is a string with more than white space.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

public class IsStringNotNullOrWhiteSpaceConverter : BaseConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => !string.IsNullOrWhiteSpace(value as string);
}
