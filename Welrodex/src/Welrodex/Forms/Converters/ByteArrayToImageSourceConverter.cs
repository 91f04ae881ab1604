/*
 * One-way binding converter that shows in-memory image bytes when there are at least two of them,
 * otherwise the image file named by the converter parameter, otherwise loading.png.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace WELRODEX.Forms.Converters
{
    public class ByteArrayToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var byteArray = value as byte[];
            var theParam = parameter as string;
            // A null, empty or one-byte array all fall through to the file fallbacks.
            if (byteArray != null && byteArray.Length > 1)
            {
                // The factory builds a new MemoryStream on each call, so the image source can read
                // the bytes again.
                return ImageSource.FromStream(() =>
                {
                    return new MemoryStream(byteArray);
                });
            }
            else if (theParam != null)
            {
                return ImageSource.FromFile(theParam);
            }
            else
            {
                return ImageSource.FromFile("loading.png");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
