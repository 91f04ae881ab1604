/*
 * Lists the cached files handed to the page and lets the user view or delete one, either through
 * the tap action sheet or the row's context menu, or delete them all with the Clear toolbar
 * button. The files live in the bindable FileList collection, and removing a single file from it
 * updates the list. Clearing replaces the collection and switches from the list area to the
 * no-results area. On Android, viewing hands the file path to an external PDF app; on iOS it
 * pushes a preview page.
 */
using System.Collections.ObjectModel;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PCLStorage;
using System.Collections.Generic;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using XLabs.Ioc;
using WELRODEX.Dynamic;
using System;

namespace WELRODEX.Forms.Pages
{
    public partial class ManageCachePage : BackgroundImagePage
    {
        #region Fields

        /// <summary>
        /// FileList reads and writes through this property. Its default is null and it binds one
        /// way.
        /// </summary>
        public readonly BindableProperty FileListProperty = BindableProperty.Create("FileList", typeof(ObservableCollection<IFile>),
            typeof(ManageCachePage), null, BindingMode.OneWay, null);

        #endregion

        public ManageCachePage(IList<IFile> cachedFiles)
        {
            InitializeComponent();
            SetUpNavBar();

            Title = "Manage Cache";

            // With a null or empty list, FileList stays null and only the no-results area is
            // shown.
            if (cachedFiles != null && cachedFiles.Count > 0)
            {
                FileList = new ObservableCollection<IFile>(cachedFiles);
                NoResultsArea.IsVisible = false;
            }
            else
            {
                ListArea.IsVisible = false;
            }
        }

        protected override void SetUpNavBar()
        {
            base.SetUpNavBar();
            var clearMenu = new ToolbarItem
            {
                Text = "Clear",
                Order = ToolbarItemOrder.Primary,
                Command = new Command(OnClearTap)
            };

            // The icon is only set when the styles have loaded and name an icon; otherwise the
            // button shows its text alone.
            if (DynamicStyles.HasInitialized
                && !string.IsNullOrEmpty(DynamicStyles.ManageCacheClearMenuButtonIcon))
            {
                clearMenu.IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.ManageCacheClearMenuButtonIcon, true);
            }

            ToolbarItems.Add(clearMenu);
        }

        protected async void OnClearTap(object sender)
        {
            // FileList is null when the page was built without files, and that case shows this
            // same message.
            if (FileList == null || FileList.Count < 1)
            {
                await DisplayAlert("Clear Cache", "There are no files to clear in the local cache.", "Ok");
                return;
            }

            var answer = await DisplayAlert("Clear Cache", "This will delete all files in the local cache. Do you want to continue?",
                                            "Yes", "Cancel");

            if (!answer) return;

            // Files are deleted one at a time. If a deletion throws, the loop stops before
            // FileList is replaced.
            foreach (var file in FileList)
            {
                await file.DeleteAsync();
            }

            // A new empty collection is assigned rather than clearing the old one, so bindings
            // pick up the change through the property.
            FileList = new ObservableCollection<IFile>();
            NoResultsArea.IsVisible = true;
            ListArea.IsVisible = false;
        }

        protected async void OnFileSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            var listView = (ListView)sender;
            var selectedFile = (IFile)listView.SelectedItem;
            // Clearing the selection lets the same row be tapped again. It also raises this
            // handler again with a null item, which the check above returns on.
            listView.SelectedItem = null;

            // "Cancel" is the cancel button and "Delete" the destructive one. A cancelled or
            // dismissed sheet matches no case and does nothing.
            var answer = await DisplayActionSheet(selectedFile.Name, "Cancel", "Delete", "View");
            switch (answer)
            {
                case "Delete": await DeleteFile(selectedFile); break;
                case "View": await ViewFile(selectedFile); break;
            }
        }

        /// <summary>
        /// Context-menu handlers get the file from the menu item's CommandParameter.
        /// </summary>
        public async void OnView(object sender, EventArgs e)
        {
            var typedSender = (MenuItem)sender;
            await ViewFile((IFile)typedSender.CommandParameter);
        }

        public async void OnDelete(object sender, EventArgs e)
        {
            var typedSender = (MenuItem)sender;
            await DeleteFile((IFile)typedSender.CommandParameter);
        }

        #region Private Methods

        private async Task ViewFile(IFile file)
        {
            // On platforms other than Android and iOS, viewing does nothing.
            if (WelrodexShared.IsAndroid)
            {
                // on Android devices the file will be opened in an external pdf viewer app
                Resolver.Resolve<INativeOperations>().OpenFileExternally(file.Path, "application/pdf");
            }
            else if (WelrodexShared.IsIOS)
            {
                var previewPage = new PDFPreviewPage(file.Path, file.Name, false) { PresentedModally = false };
                await Navigation.PushAsync(previewPage);
            }
        }

        private async Task DeleteFile(IFile file)
        {
            await file.DeleteAsync();
            // The file is removed from the list only after the deletion has completed without
            // throwing.
            FileList.Remove(file);
        }

        #endregion

        #region Properties

        public ObservableCollection<IFile> FileList
        {
            get { return (ObservableCollection<IFile>)GetValue(FileListProperty); }
            set { SetValue(FileListProperty, value); }
        }

        #endregion
    }
}
