/*
 * Shows a PDF in a page, downloading it into local storage first when it isn't already there. The
 * constructor adds a Share button only for a url without "http", and a Close button when the
 * "DisplayedModally" property is set. OnAppearing then checks for the file, downloads it if
 * needed, and points PdfDocView at a local path, or leaves the page if that fails.
 */
using System;
using PCLStorage;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.IO;
using Xamarin.Essentials;
using WELRODEX.WebViews.RazorViews.Models;
using Share = Xamarin.Essentials.Share;

namespace WELRODEX
{
    public partial class PDFPage : ContentPage
    {
        private string resourceUrl;
        private PDFViewModel _pdfDocument;
        public PDFPage(string url, string title)
        {
            InitializeComponent();

            resourceUrl = url;
            _pdfDocument = new PDFViewModel(url, title);

            // Any url containing "http" anywhere counts as remote and gets no Share button.
            if (!url.Contains("http"))
            {
                ToolbarItems.Add(new ToolbarItem("Share", Utilities.WelrodexShared.RelativePathToFullPath(Dynamic.DynamicStyles.PdfPreviewShareIconImage), () =>
                {
                    //File is local, save url for sharing directly as file
                    var shareRequestFile = new ShareFileRequest();
                    shareRequestFile.Title = "";
                    shareRequestFile.File = new ShareFile(url);
                    Share.RequestAsync(shareRequestFile);
                }, ToolbarItemOrder.Primary));
            }

            //if displayed modally a navbar button is added to close the modal and return to the home screen
            if (Utilities.Common.GetApplicationProperty("DisplayedModally"))
            {
                NavigationPage.SetHasBackButton(this, false);
                ToolbarItems.Add(new ToolbarItem("Close", Utilities.WelrodexShared.RelativePathToFullPath(Dynamic.DynamicStyles.PdfPreviewCloseIconImage), async () =>
                {
                    // The flag is cleared before popping so that later pages aren't treated as
                    // modal.
                    Utilities.Common.SetApplicationProperty("DisplayedModally", false);
                    await Navigation.PopModalAsync(true);
                }, ToolbarItemOrder.Default));
            }


        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            SetBusyIndicator(true);

            //test to load file locally 
            if (!await FileManager.ExistsAsync(_pdfDocument.Uri))
            {
                if (!await FileManager.DownloadDocumentsAsync(_pdfDocument))
                {
                    await DisplayAlert(
                        "Content Not Available",
                        "The file could not be displayed.",
                        "OK");
                    //don't pop modally if the app was closed
                    if (Utilities.Common.GetApplicationProperty("DisplayedModally"))
                    {
                        Utilities.Common.SetApplicationProperty("DisplayedModally", false);
                        // Clearing "DisplayedModally" before popping matches the Close button, so
                        // the page leaves the way it was shown.
                        await Navigation.PopModalAsync(true);
                    }
                    else
                    {
                        await Navigation.PopAsync();
                    }
                    return;
                }
            }

            // An "http" Uri, in any case, is shown from the saved copy at local storage plus
            // FileName; otherwise the Uri is taken as a local path already. The same path is
            // stored as "ShareUrl".
            var displayUrl = _pdfDocument.Uri.StartsWith("http", StringComparison.CurrentCultureIgnoreCase) ? PCLStorage.FileSystem.Current.LocalStorage.Path + "/" + _pdfDocument.FileName : _pdfDocument.Uri;
            Utilities.Common.SetApplicationPropertyString("ShareUrl", displayUrl);
            PdfDocView.Uri = displayUrl;

            SetBusyIndicator(false);
        }
        private void SetBusyIndicator(bool isBusyIndicatorIsVisible)
        {
            BusyIndicator.IsRunning = BusyIndicator.IsVisible = isBusyIndicatorIsVisible;
        }
    }
}
