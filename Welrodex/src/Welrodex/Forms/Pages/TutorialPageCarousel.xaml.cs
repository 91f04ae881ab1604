/*
 * Shows first-run tutorial slides in a carousel, choosing one of four slide lists by device idiom
 * and by whether the page is wider than it is tall. The lists are built once, on first appearance,
 * from the TutorialsViewModel loaded from the installer's install location; each ImagePath pairs a
 * slide path with the shared close-button image. Later size changes that alter the dimensions swap
 * to the matching list and reselect the slide at the remembered index. Closing pops the modal when
 * the page was shown modally, then either opens a start page chosen from application settings or
 * pops back.
 */
using WELRODEX.Dynamic;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebViews.RazorViews.Models;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
  public partial class TutorialPageCarousel : Xamarin.Forms.CarouselPage
  {
    public bool presentedModally { get; set; } = false;
    /// <summary>
    /// Updated by Handle_CurrentPageChanged and read in OnSizeAllocated to keep the same position
    /// after a list swap.
    /// </summary>
    private int selectedItemIndex = 0;

    public bool loadsMainViewOnExit { get; set; } = false;
    private TutorialsViewModel tutorialsViewModel { get; set; }
    /// <summary>
    /// Guards both the one-time list build and the size-change handling; until it is set, sizes are
    /// only recorded.
    /// </summary>
    private bool initialized { get; set; } = false;
    ScreenOrientation screenOrientation { get; set; }
    /// <summary>
    /// Seeded from the main page in constructPage, so an orientation exists before the first layout
    /// pass.
    /// </summary>
    private double pageWidth = 0;
    private double pageHeight = 0;

    private List<ImagePath> phoneLandscapeImagePaths { get; set; }
    private List<ImagePath> phonePortraitImagePaths { get; set; }
    private List<ImagePath> tabletLandscapeImagePaths { get; set; }
    private List<ImagePath> tabletPortraitImagePaths { get; set; }
    private bool isTablet
    {
      get
      {
        return Device.Idiom == TargetIdiom.Tablet;
      }
    }

    public TutorialPageCarousel()
    {
      InitializeComponent();
      constructPage();
    }

    public TutorialPageCarousel(bool presentedModally)
    {
      this.presentedModally = presentedModally;
      InitializeComponent();
      constructPage();
    }

    void constructPage()
    {
      //hack to force no navigation stack
      NavigationPage.SetHasNavigationBar(this, false);
      var tutorialsLocation = WelrodexShared.RelativePathToFullPath(ApplicationSettings.TutorialResourcesLocation);
      pageWidth = Application.Current.MainPage.Width;
      pageHeight = Application.Current.MainPage.Height;
      // Equal width and height count as portrait.
      getScreenOrientation();
    }

    protected async override void OnAppearing()
    {
      base.OnAppearing();
      if (!initialized)
      {
        // The view model has to be loaded before the lists are built, and everything below depends
        // on it.
        tutorialsViewModel = await getTutorialsViewModel();

        //Initialize Slides
        phoneLandscapeImagePaths = new List<ImagePath>();
        foreach (var file in tutorialsViewModel.PhoneLandscapeSlides)
        {
          // Every slide carries the same close-button image path from the view model.
          phoneLandscapeImagePaths.Add(new ImagePath
          {
            ImageSource = file.Path,
            CloseButtonImagePath = tutorialsViewModel.CloseButtonImagePath
          });
        }

        tabletLandscapeImagePaths = new List<ImagePath>();
        foreach (var file in tutorialsViewModel.TabletLandscapeSlides)
        {
          tabletLandscapeImagePaths.Add(new ImagePath
          {
            ImageSource = file.Path,
            CloseButtonImagePath = tutorialsViewModel.CloseButtonImagePath
          });
        }

        phonePortraitImagePaths = new List<ImagePath>();
        foreach (var file in tutorialsViewModel.PhonePortraitSlides)
        {
          phonePortraitImagePaths.Add(new ImagePath
          {
            ImageSource = file.Path,
            CloseButtonImagePath = tutorialsViewModel.CloseButtonImagePath
          });
        }

        tabletPortraitImagePaths = new List<ImagePath>();
        foreach (var file in tutorialsViewModel.TabletPortraitSlides)
        {
          tabletPortraitImagePaths.Add(new ImagePath
          {
            ImageSource = file.Path,
            CloseButtonImagePath = tutorialsViewModel.CloseButtonImagePath
          });
        }
        //Set itemsSource
        setItemsSource();

        // Set only after the lists and ItemsSource exist, so OnSizeAllocated never swaps lists
        // that are still null.
        initialized = true;
      }

      //Prevent users from getting stuck on this page
      UserSettings.TutorialViewedOnce = true;
      // On platforms other than iOS, the main NavigationPage's bar is hidden as well.
      if (Device.OS != TargetPlatform.iOS)
      {
        NavigationPage.SetHasNavigationBar(this, false);
      }
    }

    void setItemsSource()
    {
      // The four branches cover every pairing of tablet or phone with portrait or landscape.
      if (isTablet && screenOrientation == ScreenOrientation.Portrait)
      {
        ItemsSource = tabletPortraitImagePaths;
      }
      else if (isTablet && screenOrientation == ScreenOrientation.Landscape)
      {
        ItemsSource = tabletLandscapeImagePaths;
      }
      else if (!isTablet && screenOrientation == ScreenOrientation.Portrait)
      {
        ItemsSource = phonePortraitImagePaths;
      }
      else if (!isTablet && screenOrientation == ScreenOrientation.Landscape)
      {
        ItemsSource = phoneLandscapeImagePaths;
      }
    }

    /// <summary>
    /// The modal pop and the later step both run. A modally shown page is popped first, and then a
    /// start page is opened or a further page is popped.
    /// </summary>
    async Task close()
    {
      if (presentedModally)
      {
        await Navigation.PopModalAsync();
      }

      if (loadsMainViewOnExit)
      {
        // The instructions page is shown only for an installation-site app that has a help page
        // and does not use the Xamarin.Forms interface.
        if (!String.IsNullOrEmpty(ApplicationSettings.HelpPageLocation) 
          && ApplicationSettings.AppType == ApplicationSettings.ApplicationType.InstallationSite
          && !ApplicationSettings.UseXamarinFormsInterface)
        {
          var page = new InstructionsPage();
          await Navigation.PushAsync(page);
        }
        else if (ApplicationSettings.FilterContentByRoles && ApplicationSettings.UseRoleSelectionPage)
        {
          var page = new RoleSelectionPage();
          await Navigation.PushAsync(page);
        }
        else if (ApplicationSettings.UseXamarinFormsInterface)
        {
          // The Forms interface is loaded through App rather than pushed onto this page's
          // navigation stack.
          var pageWithLoadingIndicator = await App.GetMainInterfacePage();
          App.LoadCompletePage(pageWithLoadingIndicator, false);
        }
        else
        {
          var page = new MainInterfacePage();
          await Navigation.PushAsync(page);
        }        
      }
      else
      {
        await Navigation.PopAsync();
      }
    }

    async Task<TutorialsViewModel> getTutorialsViewModel()
    {
      return await TutorialsViewModel.GetModelForSourceFolder(App.installer.InstallLocation);
    }

    protected override void OnSizeAllocated(double width, double height)
    {
      base.OnSizeAllocated(width, height);
      if (initialized)
      {
        // Acts only on a real change; for example, going from 800×600 to 600×800 switches from
        // landscape to portrait slides.
        if (pageWidth != width || pageHeight != height)
        {
          pageWidth = width;
          pageHeight = height;
          getScreenOrientation();
          var tempIndex = selectedItemIndex;
          setItemsSource();
          var itemList = ItemsSource as List<ImagePath>;
          // Clamps the index to the new list; for example, index 5 with 4 slides selects index 3.
          if (tempIndex >= itemList.Count)
          {
            tempIndex = itemList.Count - 1;
          }
          if (itemList.Count > 0)
          {
            SelectedItem = itemList[tempIndex];
          }
        }
      }
      else
      {
        pageWidth = width;
        pageHeight = height;
        getScreenOrientation();
      }
    }

    void getScreenOrientation()
    {
      // Strictly greater, so a square page counts as portrait.
      if (pageWidth > pageHeight)
      {
        screenOrientation = ScreenOrientation.Landscape;
      }
      else
      {
        screenOrientation = ScreenOrientation.Portrait;
      }
    }

    void Handle_CurrentPageChanged(object sender, System.EventArgs e)
    {
      // Finds the selected slide by reference in the current list and records its position.
      var itemList = ItemsSource as List<ImagePath>;
      for (int i = 0; i < itemList.Count(); i++)
      {
        if (SelectedItem == itemList[i])
        {
          selectedItemIndex = i;
          break;
        }
      }

    }


    void Handle_LayoutChanged(object sender, System.EventArgs e)
    {

    }

    void Handle_SizeChanged(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Runs close when the event fires.
    /// </summary>
    public async void testAction(object sender, EventArgs e)
    {
      await close();
    }
  }

  class ImagePath
  {
    public string ImageSource { get; set; }
    public string CloseButtonImagePath { get; set; }
  }
}
