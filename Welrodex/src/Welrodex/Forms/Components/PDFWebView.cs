/*
 * Adds a bindable Uri string to WebView so a document address can be supplied through data
 * binding.
 */
using System;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class PDFWebView : WebView
    {
        // Bindable property named Uri.
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(
                "Uri",
                typeof(string), 
                typeof(PDFWebView));

        /// <summary>
        /// Wrapper over UriProperty, which defaults to null.
        /// </summary>
        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }
    }
}
