using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using SQLite;
using WELRODEX;
using WELRODEX.Data.Lib;
using System.IO;
using WELRODEX.Abstractions;
using WELRODEX.Utilities;
using XLabs.Ioc;
using PCLStorage;
using FileAccess = PCLStorage.FileAccess;
using WELRODEX.WebViews;
using WELRODEX.WebViews.RazorViews;
using WELRODEX.Forms.Pages;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// An Image
    /// </summary>
    public class Image : WelrodexClickListener
    {
        /// <summary>
        /// Gets /sets Image Id
        /// </summary>
        [PrimaryKey]
        public Guid ImageId { get; set; }

        /// <summary>
        /// The image source. This can be an http url or a local file url (the image wasn't downloaded from AWS).
        /// We DO NOT store the local path here because it is dynamic. It is now a Guid, this property is a misnomer,
        /// but we need it so as to not to create run around with two database updates in the same release
        /// </summary>
        /// <value>The image source.</value>
        public string ImageSource { get; set; }

        /// <summary>
        /// Creates the tumbnail. Will check if file already exists
        /// </summary>
        /// <returns>true, if tumbnail was created or already existed, false if it didn't exist and an error occured while creating
        /// the thumbnail or if fileKey doesn't correspond to a file on disk.</returns>
        private async Task<bool> CreateTumbnail()
        {
            string downloadPath = WelrodexShared.RelativePathToFullPath(ImageSource, false);
            IFile imageFile = await FileSystem.Current.GetFileFromPathAsync(downloadPath);
            //does the original image even exist
            if(imageFile == null){
                return false;
            }
            try
            {
                //get the bytes for the original image
                byte[] rawBytes = null;
                using (Stream imageStream = await imageFile.OpenAsync(FileAccess.Read))
                using (var ms = new MemoryStream())
                {
                    imageStream.CopyTo(ms);
                    rawBytes = ms.ToArray();
                }

                //resize the image
                var iNativeFactory = Resolver.Resolve<INativeOperations>();
                var resizedImageBytes = iNativeFactory.ResizeImage(rawBytes, 150, 150, 2);
                Stream thumbStream = new MemoryStream(resizedImageBytes);

                //filekey for thumb will be the same as image file but with suffix ".thumb"
                //so create thumb stream

                IFile thumbFile = await FileSystem.Current.LocalStorage.CreateFileAsync(imageFile.Path + ".thumb", CreationCollisionOption.ReplaceExisting);
                Stream output = await thumbFile.OpenAsync(FileAccess.ReadAndWrite);

                WelrodexShared.ReadWriteStream(thumbStream, output);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public override string DefaultTitleOverride { get { return string.Empty; } }

        /// <summary>
        /// Writes an html page showing the image to local storage and navigates to a page displaying it
        /// </summary>
        public async override Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
        {
            //for now create a file that mimics what is shown in an iframe for an em sister and save it to the local storage

            string htmlFileName = "tempcache.content_" + ImageId + ".htm";

            await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(new ImageView() { Model = this }.GenerateString(), htmlFileName, Forms.App.installer.InstallLocation);

            await SetComplete(true);

            ContentPage webViewPage;
            if (presentedModally)
            {
                webViewPage = new ImagePopUpPage(htmlFileName) { Title = titleOverride };
            }
            else
            {
                webViewPage = new ImageWebviewPage(htmlFileName) { Title = titleOverride };
            }
            if (onNavigation != null)
            {
                await onNavigation(webViewPage);
            }
        }

        /// <summary>
        /// Creates the image thumbnails.
        /// </summary>
        /// <returns>The image thumbnails.</returns>
        public async static Task CreateImageThumbnails()
        {
            List<Image> allImages = await ImageLib.GetAllImagesAsync();

            foreach (Image image in allImages)
            {
                await image.CreateTumbnail();
            }
        }

        /// <summary>
        /// Creates a page that displays the given local image file. Nothing is downloaded.
        /// </summary>
        public static async Task<Xamarin.Forms.Page> GetImagePageFromFile(PCLStorage.IFile image, string imageTitle, bool useAlternatePresentation)
        {
            if (image == null)
            {
                return null;
            }

            //create html file for image and load it as LocalSource to webview. This should display the image nicely centered within the
            //heigth and width of the webview page

            string htmlFileName = "tempcache.content_" + Guid.NewGuid() + ".htm";

            await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(new ImageView()
            {
                Model = new Image() { ImageSource = image.Path }
            }.GenerateString(), htmlFileName, Forms.App.installer.InstallLocation);

            Xamarin.Forms.Page webViewPage;

            if (useAlternatePresentation)
            {
                webViewPage = new ImagePopUpPage(htmlFileName) { Title = imageTitle };
            }
            else
            {
                webViewPage = new ImageWebviewPage(htmlFileName) { Title = imageTitle };
            }

            return webViewPage;
        }
    }
}
