/*
 * Shows the outcome of sending a course completion and, on success, lets the user enter a name
 * with its confirmation, plus a rank and email when those groups are visible, to print a
 * completion certificate or reprint one that exists. The constructor picks the title, image and
 * visible areas from the success flag and application settings. PreparePrintCertificateControls
 * switches between the print area and the reprint button depending on whether the current course
 * info holds a certificate path; it runs at construction, on every appearance and after printing.
 * Other handlers resend the completion, reset the course, offer help desk contact, or show a
 * troubleshooting PDF that is copied to external storage the first time it is needed.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using WELRODEX.Data.Models;
using WELRODEX.Data.Lib;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using PCLStorage;
using XLabs.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using WELRODEX.Settings;
using Newtonsoft.Json.Linq;

namespace WELRODEX.Forms.Pages
{
    public partial class LearningCourseCompletionResultsPage : LearningCourseCompletionBasePage
    {
        /// <summary>
        /// Bindable backing stores let bindings observe these values; the defaults are no image and
        /// false.
        /// </summary>
        public static readonly BindableProperty ResultImageSourceProperty = BindableProperty.Create("ResultImageSource", typeof(FileImageSource), typeof(LearningCourseCompletionResultsPage), null);
        public static readonly BindableProperty IsSuccessProperty = BindableProperty.Create("IsSuccess", typeof(bool), typeof(LearningCourseCompletionResultsPage), false);
        public static readonly BindableProperty TroubleshootButtonIsVisibleProperty = BindableProperty.Create("TroubleshootButtonIsVisible", typeof(bool), typeof(LearningCourseCompletionResultsPage), false);

        private bool _success = false;

        public LearningCourseCompletionResultsPage(bool success)
        {
            InitializeComponent();

            _success = success;

            Title = success ? "Course Completed" : "Completion Failed";

            // An empty style path hides the image instead of building a source with no file.
            string imagePath = success ? DynamicStyles.LeaningCourseCompletionSuccessImage : DynamicStyles.LeaningCourseCompletionFailureImage;
            if (!String.IsNullOrEmpty(imagePath))
            {
                ResultImageSource = new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(imagePath, false) };
            }
            else
            {
                ResultImage.IsVisible = false;
            }

            SuccessArea.IsVisible = success;
            FailureArea.IsVisible = !success;

            // The troubleshoot button appears only when a troubleshoot document location is
            // configured, and the resend button follows the course completion email setting.
            TroubleshootButtonIsVisible = !string.IsNullOrEmpty(ApplicationSettings.CompletionCertificateTroubleshootPageLocation);
            ResendCompletionCertificateButton.IsVisible = ApplicationSettings.EnableCourseCompletionEmail;

            // With the back button hidden, the user leaves this page only through its own buttons.
            NavigationPage.SetHasBackButton(this, false);

            // Called here as well as in OnAppearing, so the print and reprint controls are correct
            // before the first display.
            PreparePrintCertificateControls();

            // The name confirmation is checked against the certificate name entry.
            NameConfirmationEntryValidator.MatchingEntry = CertificateNameEntry;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Re-evaluated on each appearance, so the controls follow whatever certificate path
            // the current course info holds at that moment.
            PreparePrintCertificateControls();

            // Yielding lets the current appearing pass finish before the navigation stack is
            // changed.
            await Task.Yield();

            if (Navigation.NavigationStack.Count > 0)
            {
                // Sometimes the Navigation gets stuck up on this page with its back button. This next method
                // is only here to get it unstuck.
                RemoveAllOtherPagesFromNavigationStack();
            }
        }

        private void PreparePrintCertificateControls()
        {
            // If a certificate path already exists then the user has already printed the certificate
            if (!string.IsNullOrEmpty(CourseCompletionInfo.CurrentCourseInfo?.CompletionCertificatePath))
            {
                PrintCertificateArea.IsVisible = false;
                ReprintCertificateButton.IsVisible = true;
            }
            else
            {
                PrintCertificateArea.IsVisible = true;
                ReprintCertificateButton.IsVisible = false;
            }
        }

        public FileImageSource ResultImageSource
        {
            get
            {
                return (FileImageSource)GetValue(ResultImageSourceProperty);
            }
            set
            {
                SetValue(ResultImageSourceProperty, value);
            }
        }

        public bool IsSuccess
        {
            get
            {
                return (bool)GetValue(IsSuccessProperty);
            }
            set
            {
                SetValue(IsSuccessProperty, value);
            }
        }

        public bool TroubleshootButtonIsVisible
        {
            get
            {
                return (bool)GetValue(TroubleshootButtonIsVisibleProperty);
            }
            set
            {
                SetValue(TroubleshootButtonIsVisibleProperty, value);
            }
        }

        private  bool FormIsValid()
        {
            // & runs every validator so each entry shows its state; for the rank and email groups,
            // a hidden group makes the || true, so its validator is skipped and it passes.
            return NameEntryValidator.TriggerChangeAndGetIsValid() 
                & NameConfirmationEntryValidator.TriggerChangeAndGetIsValid() 
                & (!RankEntryGroup.IsVisible || RankRateEntryValidator.TriggerChangeAndGetIsValid())
                & (!EmailEntryGroup.IsVisible || EmailEntryValidator.TriggerChangeAndGetIsValid());
        }

        // Event Handlers

        private async void OnReprintCompletionCertificateButtonClicked(object sender, EventArgs e)
        {
            await PrintAndDisplayExistingCompletionCertificate();
        }

        private async void OnPrintCertificateTap(object sender, EventArgs e)
        {
            if(!FormIsValid())
            {
                await DisplayAlert("Error", "Please fix the errors on the form before proceeding.", "OK");
                return;
            }

            INativeOperations nativeOperations = Resolver.Resolve<INativeOperations>();
            // Android API levels above 22 grant storage access at run time, so permission is asked
            // for before the certificate is written; if it is denied, the user is told and nothing
            // is printed.
            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22)
            {
                if(await PermissionsManager.RequestStoragePermissionAsync())
                {
                    nativeOperations.CheckAndCreateExternaDirectory();
                }
                else
                {
                    await DisplayAlert("Error", "Access to the device storage is required to access the course completion certificate. " +
                        "If you wish to access the course completion certificate, permission must be given to the " +
                        "application to support this function.", "OK");
                    return;
                }
            }

            // The email and rank texts are passed even when their groups are hidden.
            await PrintAndDisplayNewCompletionCertificate(CertificateNameEntry.Text, CertificateEmailEntry.Text, CertificateRankEntry.Text);

            // Re-run so that, if printing stored a certificate path, the print area gives way to
            // the reprint button.
            PreparePrintCertificateControls();
        }

        private async void OnTryAgainButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }
        
        private async void OnResendCompletionButtonClicked(object sender, EventArgs e)
        {
            // Without a stored DODID there is nothing to resend, so the user goes back to the root
            // page.
            if (string.IsNullOrEmpty(CourseCompletionInfo.CurrentCourseInfo.CourseCompletionInfoDODID))
            {
                await Navigation.PopToRootAsync();
            }
            else
            {
                await SendCourseCompletion(CourseCompletionInfo.CurrentCourseInfo.CourseCompletionInfoDODID);
            }
        }

        private async void OnHelpCompletionCertificateButtonClick(object sender, EventArgs e)
        {
            const string cancel = "Cancel";
            const string email = "Email";
            const string call =  "Call";

            // Any result other than the two option labels, including Cancel, matches no case and
            // does nothing.
            string action = await DisplayActionSheet("Help Desk", cancel, null, email, call);
            INativeOperations nativeOperations = XLabs.Ioc.Resolver.Resolve<INativeOperations>();
            switch(action)
            {
                case email:
                    await nativeOperations.ComposeEmail("support@helpdesk.example");
                    break;
                case call:
                    nativeOperations.CallPhoneNumber("+15555550100");
                    break;
            }
        }

        private async void OnTroubleshootButtonClick(object sender, EventArgs e)
        {
            try
            {
                INativeOperations nativeOperations = DependencyService.Resolve<INativeOperations>();
                // The PDF is kept under a fixed name in external storage. It is copied from the
                // configured location only when no file is returned there, and is then looked up
                // again.
                string filePath = Path.Combine(nativeOperations.ExternalStoragePath, "TroubleShoot.pdf");
                IFile file = await FileSystem.Current.GetFileFromPathAsync(filePath);
                if (file == null)
                {
                    if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22)
                    {
                        if (await PermissionsManager.RequestStoragePermissionAsync())
                        {
                            nativeOperations.CheckAndCreateExternaDirectory();
                        }
                        else
                        {
                            await DisplayAlert("Error", "Access to the device storage is required to view the " +
                                "troubleshooting PDF file.", "OK");
                            return;
                        }
                    }
                    await WelrodexShared.CopyFileToLocation(string.Empty, ApplicationSettings.CompletionCertificateTroubleshootPageLocation, filePath, false);
                    file = await FileSystem.Current.GetFileFromPathAsync(filePath);
                }

                await DoPdfDisplay(file.Path, "Troubleshoot");
            }
            catch (Exception exception)
            {
                // Any exception from the lookup, permission request, copy or display is shown as
                // an alert with its message.
                await DisplayAlert("Error", exception.Message, "Ok");
            }
        }

        private async void OnRestartButtonClicked(object sender, EventArgs e)
        {
            // The course is reset only after the user answers Yes.
            bool restart = await DisplayAlert("Warning", "Are you sure you want to reset the course?", "Yes", "No");
            if(restart)
            {
                await RestartCourse();
            }
        }
    }
}
