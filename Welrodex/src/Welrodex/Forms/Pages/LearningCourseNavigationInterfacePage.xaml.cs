/*
 * Adds Back and Forward toolbar buttons to a course content page, or a single Return button while
 * reviewing, and moves between neighbouring content links while honouring timed locks, sequential
 * rules and completion locks. The constructor and each appearance resolve OwnerLink, falling back
 * to the link the master page currently presents. SetUpNavigationActions then derives which
 * buttons are enabled from that link's viewed status and its siblings. While the page is visible
 * it listens to OnLinkViewedPropertiesRefresh so the buttons follow status changes. Before every
 * move, RootDetailPresentedLink is set to the target and restored if opening the target throws.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WELRODEX.Utilities;
using WELRODEX.Dynamic;
using WELRODEX.Settings;
using Command = Xamarin.Forms.Command;

namespace WELRODEX.Forms.Pages
{
  [XamlFilePath("Pages/LearningCourse/LearningCourseNavigationInterfacePage.xaml")]
  public partial class LearningCourseNavigationInterfacePage : LearningCourseGenericInterfacePage
  {
    /// <summary>
    /// Backing fields for the two active properties, whose setters call ChangeCanExecute so the
    /// toolbar items query the new value again.
    /// </summary>
    private bool _backButtonIsActive = false, _forwardButtonIsActive = false;
    /// <summary>
    /// Assigned only in the non-reviewing branch of SetUpNavBar.
    /// </summary>
    private Command backButtonCommand, forwardButtonCommand;
    /// <summary>
    /// Kept across SetUpNavBar calls through the null-coalescing creation, so a later rebuild
    /// reuses the same toolbar item instances.
    /// </summary>
    private ToolbarItem forwardButton, backButton;
    private Link _reviewingLink;
    public override string ToString()
    {
      if (String.IsNullOrEmpty(_pageSource))
      {
        return "Nav Page";
      }
      // Removes the local storage root from the source path, so a file under that root is shown by
      // its path relative to it; the literal's extra dollar sign is printed as a plain character.
      return $"Nav page for: ${_pageSource.Replace(PCLStorage.FileSystem.Current.LocalStorage.Path, string.Empty)}";
    }

    public LearningCourseNavigationInterfacePage(string src): base(src)
    {
      // A subclass that suppresses navigation, or a non-course app, gets no course nav bar and no
      // button state at all.
      if (SupressLearningCourseNavigation || ApplicationSettings.AppType != ApplicationSettings.ApplicationType.LearningCourse) { return; }
      OwnerLink = OwnerLink != null ? OwnerLink : LearningCourseMasterDetailPage.RootDetailPresentedLink;
      if (OwnerLink != null)
      {
        SetUpNavBar();
        // Must follow SetUpNavBar, because the active-property setters call ChangeCanExecute on
        // the commands that SetUpNavBar creates.
        SetUpNavigationActions();
      }
    }

    Link PreviousContentAncestor { get; set; }
    protected Link OwnerLink { get; set; }

    protected override async void OnAppearing()
    {
      UnmuteAllMedia();
      if (SupressLearningCourseNavigation || ApplicationSettings.AppType != ApplicationSettings.ApplicationType.LearningCourse)
      {
        base.OnAppearing();
        return;
      }
      OwnerLink = OwnerLink != null ? OwnerLink : LearningCourseMasterDetailPage.RootDetailPresentedLink;
      // Paired with the removal in OnDisappearing, so only a visible page reacts to viewed-status
      // refreshes.
      LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh += DoSetUpNavigationActionsOnHandler;
      // Yielding lets the rest of this method run as a later continuation, after the current
      // appearing pass has returned.
      await Task.Yield();
      RemoveAllOtherPagesFromNavigationStack();
      base.OnAppearing();
      //flip the webview on after we are sure the content has been set
      if(!WebView.IsVisible)
      {
        WebView.IsVisible = true;
      }
    }

    void DoSetUpNavigationActionsOnHandler(object sender, EventArgs args)
    {
      if (OwnerLink == null) { return; }
      // With the status set to NotSet, the recalculation below leaves Forward disabled, because
      // Forward requires Complete.
      OwnerLink.ViewedStatus = ViewedContentStatus.NotSet;
      SetUpNavigationActions();
    }

    protected void SetUpNavigationActions()
    {
      // Forward needs the current content to be Complete and a following sibling to exist; Back
      // only needs an earlier sibling. For example, finished content with no younger sibling
      // leaves Forward off.
      var shouldSetForwardActive = OwnerLink.ViewedStatus == ViewedContentStatus.Complete && OwnerLink.HasYoungerSibling;
      var shouldSetBackActive = OwnerLink.HasOlderSibling;

      if (ForwardButtonIsActive != shouldSetForwardActive)
      {
        ForwardButtonIsActive = shouldSetForwardActive;
      }

      if (BackButtonIsActive != shouldSetBackActive)
      {
        BackButtonIsActive = shouldSetBackActive;
      }
    }

    /// <summary>
    /// Resolves the previous content as the last single-content descendant of the older sibling,
    /// then checks its category's timed lock, the sequential rule and the completion lock, in that
    /// order. The first check that fails shows its alert and stops the move.
    /// </summary>
    async Task FixBackNavigationAndNavigateBack()
    {
      //since we dont allow the user to move to another type of page besides content without an explicit click-through, lets be safe and double check we have correct Previous Page link
      var olderSibling = await OwnerLink.GetOlderSiblingAsync();
      // On the first item there is nothing to go back to, so the tap does nothing.
      if (olderSibling == null) { return; }
      PreviousContentAncestor = await olderSibling.GetLastSingleContentDescendantAsync();
      var previousCategory =await PreviousContentAncestor?.GetParentCategoryAsync();
      var hoursUntilAvailable = await previousCategory.GetHoursUntilNavigationIsAvailable();
      // Any positive wait blocks the move; for example, 3 hours gives a message that the content
      // is locked for that long.
      if (hoursUntilAvailable > 0)
      {
        await DisplayAlert("Navigation Blocked", Category.GetTimedLockNavigationPreventionMessage(hoursUntilAvailable, "The previous content is locked for", "Please try again later."), "Ok");
        return;
      }
      else if (!PreviousContentAncestor.BlockViewedTracking() && !(await PreviousContentAncestor.CanNavigateSequentially()))
      {
        // The sequential rule is checked only when the link does not block viewed tracking; an
        // empty link message falls back to the app-wide default.
        var messageToDisplay = String.IsNullOrEmpty(PreviousContentAncestor.LinkNavigationPreventionMessage) ? ApplicationSettings.DefaultNavigationPreventionMessage : PreviousContentAncestor.LinkNavigationPreventionMessage;
        await DisplayAlert("Navigation Blocked", messageToDisplay, "Ok");
        return;
      }
      else if(previousCategory.IsCompletionLocked)
      {
        var message = "The selected lesson is complete and cannot be viewed again.";
        await DisplayAlert("Lesson Complete", message, "Ok");
        return;        
      }
      // Remembered so the presented link can be restored if opening the previous content throws.
      var lastLink = LearningCourseMasterDetailPage.RootDetailPresentedLink;
      LearningCourseMasterDetailPage.RootDetailPresentedLink = PreviousContentAncestor;
      //If there is only one page in the nav stack, this page was pushed as a modal from the WELRODEX installer site and the only way to load the desired content is to pop and push replace.
      if (IsBottomOfNavStack)
      {
        // When this page is at the bottom of the stack there is nothing to pop back to, so the
        // target page is inserted beneath it and this page is popped, which replaces it in place.
        try
        {
          await PreviousContentAncestor?.OnClick(async arg =>
            {
              Navigation.InsertPageBefore(arg, this);
              await Navigation.PopAsync();
            });
        }
        catch (Exception ex)
        {
          LearningCourseMasterDetailPage.RootDetailPresentedLink = lastLink;
          await DisplayAlert("Error", ex.Message, "Ok");
        }
      }
      else
      {
        // Otherwise pops to the page below; the lock checks above still decide whether the move is
        // allowed.
        await Navigation.PopAsync();

      }
    }

    /// <summary>
    /// False for an empty stack; true only when the first entry in the stack is this very page.
    /// </summary>
    bool IsBottomOfNavStack { get { return Navigation.NavigationStack.Count > 0 && Navigation.NavigationStack[0] == this; } }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();
      LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh -= DoSetUpNavigationActionsOnHandler;
    }

    public bool BackButtonIsActive
    {
      get
      {
        return _backButtonIsActive;
      }
      set
      {
        if (_backButtonIsActive != value)
        {
          _backButtonIsActive = value;
          backButtonCommand?.ChangeCanExecute();

        }
      }
    }
    public bool ForwardButtonIsActive
    {
      get
      {
        return _forwardButtonIsActive;
      }
      set
      {
        if (_forwardButtonIsActive != value)
        {
          _forwardButtonIsActive = value;
          forwardButtonCommand?.ChangeCanExecute();
        }
      }
    }

    /// <summary>
    /// Subclasses return true to drop the course nav bar and all button-state handling.
    /// </summary>
    protected virtual bool SupressLearningCourseNavigation
    {
      get
      {
        return false;
      }
    }
    protected override void SetUpNavBar()
    {
      base.SetUpNavBar();
      // The base nav bar is always built; course controls are added only when navigation is on and
      // the owner link does not hide them.
      if (SupressLearningCourseNavigation || ApplicationSettings.AppType != ApplicationSettings.ApplicationType.LearningCourse 
        || (OwnerLink != null && OwnerLink.LinkHideNavigationControls)) { return; }
      // Review mode shows only Return. It replaces this page with ReviewingLink's content, or
      // opens the course home page when there is no reviewing link.
      if (Reviewing)
      {
        var item = new ToolbarItem
        {
          Text = "Return",          
          Order = ToolbarItemOrder.Primary,
          Command = new Command(async() =>
          {
            //Return to the reviewing link which is the home page of the learning course
            if (ReviewingLink != null)
            {
              var lastLink = LearningCourseMasterDetailPage.RootDetailPresentedLink;
              LearningCourseMasterDetailPage.RootDetailPresentedLink = ReviewingLink;

              try
              {
                await ReviewingLink?.OnClick(async arg =>
                      {
                        Navigation.InsertPageBefore(arg, this);
                        await Navigation.PopAsync();
                      });
              }
              catch (Exception ex)
              {
                LearningCourseMasterDetailPage.RootDetailPresentedLink = lastLink;
                await DisplayAlert("Error", ex.Message, "Ok");
              }
            }
            //If there is no reviewing link and this is a learning course
            else if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
            {
              await LearningCourseMasterDetailPage.Instance.GoToCourseHomePage();
            }
          })
        };
        
        ToolbarItems.Add(item);
      }
      else
      {
        // Each command's can-execute check reads the matching active flag, so the buttons are
        // enabled exactly when SetUpNavigationActions sets those flags.
        backButtonCommand = new Command((x) => OnBackTap(x), (x) => BackButtonIsActive);
        forwardButtonCommand = new Command((x) => OnForwardTap(x), (x) => ForwardButtonIsActive);
        backButton = backButton ?? new ToolbarItem
        {
          Text = "Back",
          IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.LeaningCourseNavigationPageBackIcon, true),
          Order = ToolbarItemOrder.Primary
        };
        backButton.Command = backButtonCommand;

        ToolbarItems.Add(backButton);

        forwardButton = forwardButton ?? new ToolbarItem()
        {
          Text = "Forward",
          IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.LeaningCourseNavigationPageForwardIcon, true),
          Order = ToolbarItemOrder.Primary,
          Command = forwardButtonCommand
        };
        forwardButton.Command = forwardButtonCommand;
        ToolbarItems.Add(forwardButton);
      }
    }

    public Link ReviewingLink
    {
      get
      {
        return _reviewingLink;
      }
      set
      {
        _reviewingLink = value;
        // Every assignment rebuilds the nav bar, so Reviewing has to be set before ReviewingLink
        // for the Return button to appear.
        SetUpNavBar();
      }
    }

    public bool Reviewing { get; set; }

    protected virtual async void OnBackTap(object sender)
    {
      await FixBackNavigationAndNavigateBack(); 
    }

    protected virtual async void OnForwardTap(object sender)
    {
      // Forward checks the next category's timed lock and then its completion lock, but not the
      // sequential rule. On success it pushes the next content onto the stack instead of replacing
      // this page.
      var YoungerSibling = await OwnerLink?.GetYoungerSiblingAsync();
      var nextContentDescendant = await YoungerSibling?.GetImmediateSingleContentDescendantAsync();   
      var nextCategory = await YoungerSibling?.GetParentCategoryAsync();
      var hoursUntilAvailable = await nextCategory.GetHoursUntilNavigationIsAvailable();
      if (hoursUntilAvailable > 0)
      {
        await DisplayAlert("Navigation Blocked", Category.GetTimedLockNavigationPreventionMessage(hoursUntilAvailable, "The next module is locked for", "Please try again later."), "Ok");
        return;
      }
      else if (nextCategory.IsCompletionLocked)
      {
        var message = "The selected lesson is complete and cannot be viewed again.";
        await DisplayAlert("Lesson Complete", message, "Ok");
        return;
      }
      var lastLink = LearningCourseMasterDetailPage.RootDetailPresentedLink;
      LearningCourseMasterDetailPage.RootDetailPresentedLink = nextContentDescendant;
      try
      {
        // OnClick receives PushAsync as the way to show the page it builds; a failure restores the
        // previous presented link and shows the error text.
        await nextContentDescendant.OnClick(Navigation.PushAsync);
      }
      catch(Exception ex)
      {
        LearningCourseMasterDetailPage.RootDetailPresentedLink = lastLink;
        await DisplayAlert("Error", ex.Message, "Ok");
      }
    }
  }
}
