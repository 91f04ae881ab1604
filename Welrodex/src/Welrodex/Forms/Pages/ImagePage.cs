/*
 * Displays one image, taken either from an Image model, whose relative source is turned into a
 * full path, or from a stored file used by its path as given. A null argument leaves the image
 * empty.
 */
using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PCLStorage;

namespace WELRODEX.Forms.Pages
{
    public partial class ImagePage : ContentPage
    {
        public ImagePage()
        {
            InitializeComponent();
        }

        public ImagePage(WELRODEX.Data.Models.Image image) : this()
        {
            if(image == null)
            {
                return;  
            }

            MainImage.Source = new FileImageSource 
            { 
                File = WelrodexShared.RelativePathToFullPath(image.ImageSource, false)
            };
        }

        public ImagePage(IFile imageFile) : this()
        {
            if(imageFile == null)
            {
                return;
            }

            MainImage.Source = new FileImageSource
            {
                File = imageFile.Path
            };

        }
    }
}
