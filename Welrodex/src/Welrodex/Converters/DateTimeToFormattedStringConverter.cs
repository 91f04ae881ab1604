/*
 * Shows a date as text in the full date/short time pattern ("f") of the current culture, as the
 * older form instance's formatted creation date did.
 */
using System.Globalization;

namespace Welrodex.Converters;

public class DateTimeToFormattedStringConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value is DateTime dateTime ? dateTime.ToString("f", culture) : value?.ToString();
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
