/*
 * Shows a PDF in a page whose toolbar can share the file through the platform's INativeOperations
 * service and, if requested, close the page. The single-path constructor passes the same file as
 * both the cached source and the working copy. Callers that show the page modally must set
 * PresentedModally, so that Close pops the modal stack instead of the navigation stack.
 */
using WELRODEX.Abstractions;
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using System;
using Xamarin.Forms;
using XLabs.Ioc;

namespace WELRODEX.Forms.Pages
{
    public partial class PDFPreviewPage : ContentPage
    {
        public string CachedSourcePdfFilePath { get; set; }
        public string TargetWorkingPdfFilePath { get; set; }
        public string PageTitle { get; set; }
        public bool PresentedModally { get; set; }

        public PDFPreviewPage(string pdfFilePath, string title, bool showButtons = false)
            : this(pdfFilePath, pdfFilePath, title, showButtons)
        {
        }

        public PDFPreviewPage(string cachedSourcePdfFilePath, string targetWorkingPdfFilePath, string title, bool addCloseButton = false)
        {
            InitializeComponent();

            CachedSourcePdfFilePath = cachedSourcePdfFilePath;
            TargetWorkingPdfFilePath = targetWorkingPdfFilePath;
            // The displayed Title is URL-decoded, while PageTitle keeps the raw string as it was
            // passed in.
            Title = WelrodexShared.UrlDecode(title);
            PageTitle = title;

            ToolbarItems.Add(new ToolbarItem("Share", DynamicStyles.PdfPreviewShareIconImage.RelativePathToFullPath(false), () =>
            {
                // Shares the constructor's target path, so later changes to
                // TargetWorkingPdfFilePath do not reach this button. ToolbarItems[0] is this Share
                // item because it is always added first.
                XLabs.Ioc.Resolver.Resolve<INativeOperations>().ShareFileExternally(this, targetWorkingPdfFilePath, ToolbarItems[0]);
            }, ToolbarItemOrder.Primary));

            if (addCloseButton)
            {
                ToolbarItems.Add(new ToolbarItem("Close", DynamicStyles.PdfPreviewCloseIconImage.RelativePathToFullPath(false), async () =>
                {
                    if (PresentedModally)
                    {
                        await Navigation.PopModalAsync();
                    }
                    else
                    {
                        await Navigation.PopAsync();
                    }
                }, ToolbarItemOrder.Primary));
            }
        }
    }
}
