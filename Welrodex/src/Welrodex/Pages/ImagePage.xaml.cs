/*
 * Displays one image file, given by its full path. A missing source leaves the image empty.
 */
using Welrodex.Models.Navigation;

namespace Welrodex.Pages;

public sealed partial class ImagePage : ContentPage
{
    public ImagePage(string imageSource, NavigationParameter? parameters = null)
    {
        InitializeComponent();

        Title = parameters?.ContentPageTitle ?? string.Empty;

        if (string.IsNullOrWhiteSpace(imageSource))
        {
            return;
        }

        MainImage.Source = ImageSource.FromFile(imageSource);
    }
}
