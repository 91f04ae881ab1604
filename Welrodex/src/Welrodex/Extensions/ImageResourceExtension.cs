/*
 * XAML markup extension that loads its Source as an embedded image resource from the assembly
 * containing this class.
 */
using System;
using System.Reflection;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace WELRODEX.Extensions
{
    /// <summary>
    /// Lets markup give Source without naming it.
    /// </summary>
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }

            return ImageSource.FromResource(Source, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
        }
    }
}
