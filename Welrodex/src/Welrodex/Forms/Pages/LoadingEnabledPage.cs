// Base of the app's pages that show a loading popup, or a progress popup whose cancel button drives CancellationToken.
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public class LoadingEnabledPage : WelrodexSettingsBasePage, ILoadablePage
    {
        /// <summary>
        /// The callback runs only when the stored value changes, so OnLoadingChange sees real
        /// transitions only.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(LoadingEnabledPage), false,
            propertyChanged: (bindable, oldValue, newValue) => ((LoadingEnabledPage)bindable).OnLoadingChange());

        private LoadingPopUpPage _loadingPopUpPage;
        private bool _isLoadingWithProgress;

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            // The setter starts SetIsLoadingAsync without awaiting it, so callers continue before
            // the popup is pushed or removed.
            set { _ = SetIsLoadingAsync(value); }
        }

        public LoadingProgressPopUpPage LoadingProgressPopUpPage { get; private set; }

        public CancellationToken CancellationToken { get; set; }

        protected virtual void OnLoadingChange()
        {
        }

        Task ILoadablePage.SetIsLoadingAsync(bool value, bool animate)
        {
            return SetIsLoadingAsync(value, animate);
        }

        public async Task SetIsLoadingAsync(bool value, bool animate = true, bool force = false)
        {
            // Setting the current value again does nothing unless force is true. Even with force,
            // a popup already held is not pushed twice.
            if (value == IsLoading && !force)
            {
                return;
            }
            SetValue(IsLoadingProperty, value);

            if (value && _loadingPopUpPage == null)
            {
                _loadingPopUpPage = new LoadingPopUpPage();
                await PopupNavigation.Instance.PushAsync(_loadingPopUpPage, animate);
            }
            else if (!value)
            {
                // The field is cleared before the await, so a call with true made during dismissal
                // creates a new popup instead of reusing the closing one.
                var popup = _loadingPopUpPage;
                _loadingPopUpPage = null;
                await InternalDismissLoadingPopUp(popup, animate);
            }
        }

        public async Task SetIsLoadingWithProgressAsync(bool value, bool animate = true)
        {
            // The progress popup has its own flag and is independent of IsLoading.
            if (value == _isLoadingWithProgress)
            {
                return;
            }
            _isLoadingWithProgress = value;

            if (value)
            {
                LoadingProgressPopUpPage = new LoadingProgressPopUpPage();
                // Work can watch this token to notice when the popup's cancel button is pressed.
                CancellationToken = LoadingProgressPopUpPage.CancellationTokenSource.Token;
                await PopupNavigation.Instance.PushAsync(LoadingProgressPopUpPage, animate);
            }
            else
            {
                // The property keeps pointing at the dismissed popup until the next show replaces
                // it.
                await InternalDismissLoadingPopUp(LoadingProgressPopUpPage, animate);
            }
        }

        public void UpdateLoadingProgress(double progress)
        {
            // Posted to the main thread, so it can be called from background work; it does nothing
            // while no progress popup exists.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (LoadingProgressPopUpPage != null)
                    LoadingProgressPopUpPage.CurrentActivityProgress = progress;
            });
        }

        public void UpdateLoadingMessage(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (LoadingProgressPopUpPage != null)
                    LoadingProgressPopUpPage.StatusMessage = message;
            });
        }

        private static async Task InternalDismissLoadingPopUp(PopupPage popup, bool animate)
        {
            // A popup is removed only if it is still on the popup stack, so one already closed
            // elsewhere is not removed again.
            if (popup != null && PopupNavigation.Instance.PopupStack.Contains(popup))
            {
                await PopupNavigation.Instance.RemovePageAsync(popup, animate);
            }
        }
    }
}
