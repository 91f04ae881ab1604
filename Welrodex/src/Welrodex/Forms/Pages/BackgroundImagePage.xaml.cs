/*
 * Base page that draws a background image behind its content and builds the navigation bar's Help
 * and Notes items from the Tutorial and Notes it is given. It binds to itself, so its XAML uses
 * these bindable properties directly. On size changes it reports orientation flips to subclasses
 * through OnOrientationChange and lets an ICustomFunctionality service replace the background for
 * the new size. Setting Tutorial or Notes rebuilds the toolbar through the overridable
 * SetUpNavBar, so subclasses must add their own items after the base call. In debug builds, a tap
 * on the debug layout marks all content as viewed and records full questionnaire scores.
 */
using System;
using WELRODEX.Abstractions;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Dynamic;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;
using XLabs.Platform.Device;
using Point = Xamarin.Forms.Point;
using Size = Xamarin.Forms.Size;
using Command = Xamarin.Forms.Command;

namespace WELRODEX.Forms.Pages
{
    public partial class BackgroundImagePage : LoadingEnabledPage
    {
        /// <summary>
        /// The last allocated size. Both values start at zero, so the first allocation never counts
        /// as an orientation change.
        /// </summary>
        private double _lastWidth;
        private double _lastHeight;
        private ToolbarItem _tutorialToolbarItem;
        private ToolbarItem _notesToolbarItem;

        #region Constructor

        public BackgroundImagePage()
        {
            BindingContext = this;
            this.InitializeComponent();
            IsDebugLayoutVisible = WelrodexShared.IsDebug;

            // Starts with the cached background path; OnSizeAllocated may replace it once sizes
            // are known.
            BackgroundImageSource = new FileImageSource
                {
                    File = DynamicStyles.CachedBackgroundImagePath
                };
            DebugLayoutTapCommand = new Command(OnDebugLayoutTapped);
        }

        #endregion

        #region Overridable Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            var newIsLandscape = width > height;
            var oldIsLandscape = _lastWidth > _lastHeight;

            // Compares the aspect before and after the resize. For example, 400x800 followed by
            // 800x400 goes from portrait to landscape and fires the hook, while 400x800 followed
            // by 420x820 does not. On the first call both last values are zero, so oldIsLandscape
            // is false: a portrait size fails the second clause and a landscape size fails the
            // first.
            if (_lastWidth > 0 && _lastHeight > 0 &&
                newIsLandscape && !oldIsLandscape || !newIsLandscape && oldIsLandscape)
            {
                OnOrientationChange();
            }

            _lastWidth = width;
            _lastHeight = height;

            // Checked on every allocation, so a custom source can pick a different image for each
            // size. A null service or a null image keeps the current background.
            ICustomFunctionality customFunctionality = Resolver.Resolve<ICustomFunctionality>();
            if (customFunctionality != null)
            {
                ImageSource imageSource = customFunctionality.GetBackgroundImagePagesSource(width, height);
                if (imageSource != null)
                {
                    BackgroundImageSource = imageSource;
                }
            }
        }

        protected virtual void OnOrientationChange()
        {
            // Let sub-classes handle things
        }

        #endregion

        #region Navigation Bar Helpers

        protected virtual void SetUpNavBar(Boolean enableBackButton)
        {
            NavigationPage.SetHasBackButton(this, enableBackButton);
            NavigationPage.SetHasNavigationBar(this, true);
            // The toolbar is rebuilt from scratch each time, so repeated calls do not duplicate
            // Help or Notes. Items a subclass added earlier are lost unless its override adds them
            // again.
            ToolbarItems.Clear();

            if (Tutorial != null)
            {
                _tutorialToolbarItem = new ToolbarItem
                    {
                        Text = "Help",
                        IconImageSource = Tutorial.ToolbarItemIconPath,
                        Order = ToolbarItemOrder.Primary,
                        Command = new Command(OnTutorialButtonTap)
                    };
                
                ToolbarItems.Add(_tutorialToolbarItem);
            }

            if (Notes != null)
            {
                _notesToolbarItem = new ToolbarItem
                    {
                        Text = "Notes",
                        IconImageSource = Notes.ToolbarItemIconPath,
                        Order = ToolbarItemOrder.Primary,
                        Command = new Command(OnNotesButtonTap)
                    };
                ToolbarItems.Add(_notesToolbarItem);
            }

            ICustomFunctionality customFunctionality = Resolver.Resolve<ICustomFunctionality>();
            if (customFunctionality != null)
            {
                // Custom items always come last, after Help and Notes.
                var items = customFunctionality.GetAdditionalBGIPageToolbarItems(this);
                if (items != null && items.Count > 0)
                {
                    foreach (var item in items)
                    {
                        ToolbarItems.Add(item);
                    }
                }
            }
        }

        protected virtual void SetUpNavBar()
        {
            this.SetUpNavBar(true);
        }
        #endregion

        #region Tutorials

        private Tutorial _tutorial { get; set; }

        public Tutorial Tutorial
        {
            get { return _tutorial; }
            set
            {
                // Only a different Tutorial triggers a rebuild, whereas the Notes setter rebuilds
                // on every assignment, even when the same value is set again.
                if (_tutorial != value)
                {
                    _tutorial = value;
                    SetUpNavBar();
                }
            }
        }

        protected async void OnTutorialButtonTap(object sender)
        {
            await Navigation.PushModalAsync(new TutorialPage(Tutorial));
        }

        #endregion

        #region Notes

        private Notes _notes { get; set; }

        protected async void OnNotesButtonTap(object sender)
        {
            // There are three outcomes. A missing source shows one alert, a source whose content
            // does not exist shows another, and otherwise the notes panel is toggled through
            // NotesIsVisible. Debug builds point to the database or show the missing path.
            if (String.IsNullOrEmpty(Notes.NotesSource))
            {
                var errorMessage = "The notes for this content do not specify any source. ";
                if (!WelrodexShared.IsDebug)
                {
                    errorMessage += "Please contact support.";
                }
                else
                {
                    errorMessage += "Please check the database.";
                }

                await
                    DisplayAlert("No Notes", errorMessage,
                                 "Ok");
            }
            else
            {
                if (!await Notes?.SourceExists())
                {
                    var errorMessage = String.Empty;
                    if (!WelrodexShared.IsDebug)
                    {
                        errorMessage = "These notes do not exist. Please contact support.";
                    }
                    else
                    {
                        errorMessage = String.Format("The notes at {0} do not exist. Please contact support.",
                                                     Notes.NotesSource);
                    }

                    await
                        DisplayAlert("Invalid Notes", errorMessage,
                                     "Ok");
                }
                else
                {
                    NotesIsVisible = !NotesIsVisible;
                }
            }
        }

        #endregion

        #region Overridable Commands

        /// <summary>
        /// Pops a single page; subclasses override this to change where the custom back button
        /// leads.
        /// </summary>
        protected async virtual void OnCustomBackNavigationButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Leaves this page as the only page of its navigation stack; does nothing when the page is
        /// not on that stack.
        /// </summary>
        protected void RemoveAllOtherPagesFromNavigationStack()
        {
            var stack = new System.Collections.Generic.List<Xamarin.Forms.Page>(Navigation.NavigationStack);
            if (!stack.Contains(this)) { return; }
            foreach (var page in stack)
            {
                if (page != this) { Navigation.RemovePage(page); }
            }
        }

        #endregion

        #region BindingProperties

        /// <summary>
        /// Bound by the page's XAML to the background image. Its value is set by the constructor
        /// and OnSizeAllocated.
        /// </summary>
        public readonly BindableProperty BackgroundImageSourceProperty =
            BindableProperty.Create("BackgroundImageSource", typeof(ImageSource), typeof(BackgroundImagePage), null);

        public ImageSource BackgroundImageSource
        {
            get { return (ImageSource) GetValue(BackgroundImageSourceProperty); }
            set { SetValue(BackgroundImageSourceProperty, value); }
        }

        /// <summary>
        /// Defaults to AspectFill, so the image fills the page and any overflow is cropped.
        /// </summary>
        public readonly BindableProperty BackgroundImageAspectProperty =
            BindableProperty.Create("BackgroundImageAspect", typeof(Aspect), typeof(BackgroundImagePage), Aspect.AspectFill);

        public Aspect BackgroundImageAspect
        {
            get { return (Aspect) GetValue(BackgroundImageAspectProperty); }
            set { SetValue(BackgroundImageAspectProperty, value); }
        }

        public static readonly BindableProperty NotesIsVisibleProperty =
            BindableProperty.Create("NotesIsVisible", typeof(bool), typeof(BackgroundImagePage), false);

        /// <summary>
        /// Starts false and is flipped only by the Notes button once the notes source is confirmed
        /// to exist.
        /// </summary>
        public bool NotesIsVisible
        {
            get { return (bool) GetValue(NotesIsVisibleProperty); }
            set { SetValue(NotesIsVisibleProperty, value); }
        }

        public static readonly BindableProperty NotesProperty =
            BindableProperty.Create("Notes", typeof(Notes), typeof(BackgroundImagePage), null);

        public Notes Notes
        {
            get { return (Notes) GetValue(NotesProperty); }
            set
            {
                SetValue(NotesProperty, value);
                SetUpNavBar();
            }
        }

        public readonly BindableProperty DebugLayoutTapCommandProperty =
            BindableProperty.Create("DebugLayoutTapCommand", typeof(Command), typeof(BackgroundImagePage), null);

        public Command DebugLayoutTapCommand
        {
            get { return (Command) GetValue(DebugLayoutTapCommandProperty); }
            set { SetValue(DebugLayoutTapCommandProperty, value); }
        }

        public static readonly BindableProperty IsDebugLayoutVisibleProperty =
            BindableProperty.Create("IsDebugLayoutVisible", typeof(bool), typeof(BackgroundImagePage), false);

        public bool IsDebugLayoutVisible
        {
            get { return (bool) GetValue(IsDebugLayoutVisibleProperty); }
            set { SetValue(IsDebugLayoutVisibleProperty, value); }
        }

        #endregion

        private async void OnDebugLayoutTapped()
        {
            // DebugLayoutTapCommand is assigned in every build, so this check is what keeps the
            // shortcut limited to debug builds.
            if (!WelrodexShared.IsDebug)
            {
                return;
            }

            // When viewed-content tracking is off, the tap does nothing.
            if (ApplicationSettings.EnableViewedContentTracking)
            {
                await SetIsLoadingAsync(true, true);
                await ViewedContentLib.MarkAllLinksAsViewedAsync();
                // Notifies LearningCourseMasterDetailPage listeners so course views refresh their
                // viewed state. The loading overlay is hidden before the scores below are written.
                LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh?.Invoke(this, null);
                await SetIsLoadingAsync(false, true);

                var questionnaires = await QuestionnaireLib.GetAllQuestionnairesAsync();
                foreach (var questionnaire in questionnaires)
                {
                    // Each questionnaire gets a score of 100 with an empty category id and keeps
                    // its own pre-test flag.
                    var score = new QuestionnaireScore()
                    {
                        Score = 100f,
                        QuestionnaireId = questionnaire.QuestionnaireId,
                        IsPreTest = questionnaire.QuestionnaireIsPreTest,
                        CategoryId = Guid.Empty
                    };

                    await score.AddAsync();
                }
            }
        }
    }
}
