/*
 * Raises onCloseButton, with this page as sender and null arguments, when its Clicked handler
 * runs, and does nothing when nothing is subscribed.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.WebViews.RazorViews.Models;
using PCLStorage;

namespace WELRODEX.Forms.Pages
{
  public partial class TutorialsPageCarouselContentPage : ContentPage
  {
    public event EventHandler onCloseButton;

    public TutorialsPageCarouselContentPage()
    {
      InitializeComponent();
    }

    void Handle_Clicked(object sender, System.EventArgs e)
    {
      if (onCloseButton != null)
      {
        onCloseButton(this, null);
      }
    }
  }
}
