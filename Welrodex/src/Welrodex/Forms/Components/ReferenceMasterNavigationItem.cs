// A fixed entry of the reference menu (help, favorites, utilities, version ...) that runs its Command when tapped.
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.Forms.Components
{
    /// <summary>
    /// Describes a fixed menu entry whose only action is the Command delegate run by OnClick. The
    /// members for expanded content, sequential navigation, child links and waiting hours return
    /// fixed values (null, true, null, 0), and it is never locked. Image paths become file sources
    /// through ToImageSource, and each Has flag and AttentionImageIsVisible check whether their
    /// path is set. Only the AttentionImageVisible setter raises PropertyChanged; setting any other
    /// property notifies no binding.
    /// </summary>
    public class ReferenceMasterNavigationItem : IReferenceMasterNavigationItem, INotifyPropertyChanged
    {
        private bool _attentionImageVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; set; }

        public string IconImage { get; set; }

        public string NavImage { get; set; }

        public string AttentionImage { get; set; }

        public Func<Task> Command { get; set; }

        public bool AttentionImageVisible
        {
            get { return _attentionImageVisible; }
            set
            {
                _attentionImageVisible = value;
                // Both names are raised because AttentionImageIsVisible is computed from this
                // flag, so bindings to either refresh.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AttentionImageVisible)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AttentionImageIsVisible)));
            }
        }

        public bool HasIconImage => !string.IsNullOrEmpty(IconImage);

        /// <summary>
        /// Each read builds a new image source from the current path.
        /// </summary>
        public ImageSource IconImageSource => ToImageSource(IconImage);

        public bool HasActionImage => !string.IsNullOrEmpty(NavImage);

        public ImageSource ActionImageSource => ToImageSource(NavImage);

        /// <summary>
        /// Needs both the flag and a path. For example, with the flag true but AttentionImage empty
        /// it gives false.
        /// </summary>
        public bool AttentionImageIsVisible => AttentionImageVisible && !string.IsNullOrEmpty(AttentionImage);

        public ImageSource AttentionImageSource => ToImageSource(AttentionImage);

        public Func<Page, Task> OnMasterNavigation { get; set; }

        /// <summary>
        /// Fixed when the instance is created, so it stays the same for the item's lifetime.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        public DataTemplate ExpandedContentListViewItemTemplate { get; set; }

        public string NavigationPreventionMessage => null;

        public bool IsLocked => false;

        public Task OnClick(Func<Page, Task> onNavigation)
        {
            // Passes a null calling page to the other overload.
            return OnClick(onNavigation, null);
        }

        public async Task OnClick(Func<Page, Task> onNavigation, Page callingPage)
        {
            // With no Command set, the click completes without doing anything.
            if (Command != null)
            {
                await Command();
            }
        }

        public Task<View> GetExpandedContent(Accordion owner = null)
        {
            return Task.FromResult<View>(null);
        }

        public Task<bool> CanNavigateSequentially()
        {
            return Task.FromResult(true);
        }

        public Task<Link> GetFirstChildContentLinkAsync()
        {
            return Task.FromResult<Link>(null);
        }

        public Task<int> GetHoursUntilNavigationIsAvailable()
        {
            return Task.FromResult(0);
        }

        private static ImageSource ToImageSource(string path)
        {
            // A null or empty path gives a null source, so no image is shown. Any other path is
            // resolved to a full file path first.
            return string.IsNullOrEmpty(path) ? null : new FileImageSource { File = WelrodexShared.RelativePathToFullPath(path) };
        }
    }
}
