/*
 * Supplies the course-completion actions that derived pages share. SendCourseCompletion writes the
 * current course's completion XML under the install location, base64-encodes it into a .erg
 * attachment on external storage and into the email body, then hands everything to the native
 * email composer, whose success and failure callbacks record the DOID and push a results page. The
 * certificate methods fill a PDF template through native operations, store the new path on the
 * current course info and display it through DoPdfDisplay, which opens the file externally on
 * Android and pushes a preview page on iOS. RestartCourse clears stored progress and reloads the
 * main interface page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX;
using WELRODEX.Utilities;
using WELRODEX.Abstractions;
using PCLStorage;
using WELRODEX.Settings;
using System.Threading;
using System.IO;
using WELRODEX.Forms.Pages;
using XLabs.Ioc;
using WELRODEX.Data.Models;
using WELRODEX.Data.Lib;

namespace WELRODEX.Forms.Pages
{
    public class LearningCourseCompletionBasePage : BackgroundImagePage
    {
        protected async Task SendCourseCompletion(string DOID)
        {
            // The completion id is the base name of every file this method creates, so each course
            // record has its own set of files.
            var gdCourseCompletionId = CourseCompletionInfo.CurrentCourseInfo.CourseCompletionInfoId;
            // The XML is built before the permission check, so it is produced even when the user
            // later refuses storage access.
            var completionXml = await WelrodexShared.GetCourseCompletionXml(DOID, gdCourseCompletionId, CourseCompletionInfo.CurrentCourseInfo.CompletionDate, presentedModally: false);

            var nativeOperations = Resolver.Resolve<INativeOperations>();
            // On Android API levels above 22 storage permission is requested at run time; the
            // external directory is created only after permission is granted, and on refusal the
            // method returns after an alert, before any file is deleted or written.
            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22)
            {
                if (await PermissionsManager.RequestStoragePermissionAsync())
                {
                    nativeOperations.CheckAndCreateExternaDirectory();
                }
                else
                {
                    await DisplayAlert("Error", "Access to the device storage is required to submit the course completion file. If you wish to submit the course completion file, permission must be given to the application to support this function.", "OK");
                    return; //exit if permission not given.
                }
            }

            // For completion id 42 the paths become TempZipPath/42.xml and 42.zip under the
            // install location, and 42.erg under external storage.
            string unzippedDirectoryPath = Path.Combine(App.installer.InstallLocation, "TempZipPath");
            string xmlFileName = gdCourseCompletionId + ".xml";
            string zipFileName = gdCourseCompletionId + ".zip";
            string ergFileName = gdCourseCompletionId + ".erg";
            string xmlFilePath = Path.Combine(unzippedDirectoryPath, xmlFileName);
            string zipFilePath = Path.Combine(App.installer.InstallLocation, zipFileName);
            string ergFilePath = Path.Combine(nativeOperations.ExternalStoragePath, ergFileName);

            //Clean-up any existing files and setup our files.
            var unzippedDirectoy = await FileSystem.Current.GetFolderFromPathAsync(unzippedDirectoryPath, CancellationToken.None);
            // Each existing item is deleted first, so a resubmission starts from fresh files; a
            // null lookup means there is nothing to delete.
            if (unzippedDirectoy != null)
            {
                await unzippedDirectoy.DeleteAsync();
            }

            var xmlFile = await FileSystem.Current.GetFileFromPathAsync(xmlFilePath, CancellationToken.None);
            if (xmlFile != null)
            {
                await xmlFile.DeleteAsync();
            }

            var zipFile = await FileSystem.Current.GetFileFromPathAsync(zipFilePath, CancellationToken.None);
            if (zipFile != null)
            {
                await zipFile.DeleteAsync();
            }

            var ergFile = await FileSystem.Current.GetFileFromPathAsync(ergFilePath, CancellationToken.None);
            if (ergFile != null)
            {
                await ergFile.DeleteAsync();
            }

            // The folder is recreated before the XML file because that file lives inside it;
            // ReplaceExisting also covers anything the deletions above did not reach.
            unzippedDirectoy = await FileSystem.Current.LocalStorage.CreateFolderAsync(unzippedDirectoryPath, CreationCollisionOption.ReplaceExisting);
            xmlFile = await FileSystem.Current.LocalStorage.CreateFileAsync(xmlFilePath, CreationCollisionOption.ReplaceExisting);
            ergFile = await FileSystem.Current.LocalStorage.CreateFileAsync(ergFilePath, CreationCollisionOption.ReplaceExisting);

            //Write our xml to file.
            using (var xmlFileStream = await xmlFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
            {
                // Saves the completion document into the new XML file; the write stream is closed
                // before the file is reopened for reading below.
                completionXml.Save(xmlFileStream);
                xmlFileStream.Dispose();
            }

            string base64ZipFileContents = string.Empty;
            string prefixedBase64ZipFileString = string.Empty;
            // The stream is opened on the XML file just written, so the base64 text is the
            // encoding of those XML bytes.
            using (var ergFileStream = await xmlFile.OpenAsync(PCLStorage.FileAccess.Read))
            {
                using (var memStream = new MemoryStream())
                {
                    ergFileStream.CopyTo(memStream);
                    base64ZipFileContents = Convert.ToBase64String(memStream.ToArray());
                }
            }

            // When the XML file is empty, the body gets no encoded block and the .erg file keeps
            // the empty content it was created with.
            if (!string.IsNullOrEmpty(base64ZipFileContents))
            {
                // The email body carries the base64 text between begin and end marker lines, while
                // the .erg attachment receives the bare base64 text without them.
                prefixedBase64ZipFileString = string.Format("-----BEGIN CERTIFICATE BLOCK-----\n{0}\n-----END CERTIFICATE BLOCK-----", base64ZipFileContents);
                await ergFile.WriteAllTextAsync(base64ZipFileContents);
            }

            // Recipient, subject and the course number at the head of the body all come from
            // application settings.
            string[] emailRecipients = new string[] { ApplicationSettings.CourseCompletionRecipientEmail };
            string emailSubject = ApplicationSettings.CourseCompletionEmailSubject;
            string messageBody = ApplicationSettings.CourseNumber + " \n\nDo not change the subject line or the text in the body of this email.  Changing the subject line or the text in the body may prevent credit for completing this course.\n\n" + prefixedBase64ZipFileString;
            EmailAttachment[] attachments = new EmailAttachment[] { new EmailAttachment(ergFilePath, "application/base64") };
            CourseCompletionInfo completionInfo = CourseCompletionInfo.CurrentCourseInfo;
            // The callbacks capture completionInfo now, so they update the same record even if
            // CurrentCourseInfo changes before the composer reports back.
            Action onSuccessAction = async () =>
            {
                //Update our db that we submitted our file successfully.
                completionInfo.CourseCompletionInfoDODID = DOID;
                await completionInfo.UpdateAsync();

                LearningCourseCompletionResultsPage resultsPage = new LearningCourseCompletionResultsPage(true);
                await Navigation.PushAsync(resultsPage);
            };
            // Failure stores and persists the DOID exactly as success does; the two differ only in
            // the flag passed to the results page.
            Action<string> onFailAction = async (error) =>
            {
                completionInfo.CourseCompletionInfoDODID = DOID;
                await completionInfo.UpdateAsync();

                LearningCourseCompletionResultsPage resultsPage = new LearningCourseCompletionResultsPage(false);
                await Navigation.PushAsync(resultsPage);
            };
            // Cancelling leaves the files and the stored record as they are and navigates nowhere.
            Action onCancelAction = () => { return; };

            try
            {
                // Only exceptions thrown while starting the composer reach this handler;
                // exceptions inside the async callbacks are not caught here.
                await nativeOperations.ComposeEmail(emailRecipients, emailSubject, messageBody, attachments, onSuccessAction, onFailAction, onCancelAction);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
                return;
            }
        }

        /// <summary>
        /// Shorter overloads fill in defaults: no title, which later becomes the file name, and not
        /// modal.
        /// </summary>
        protected async Task DoPdfDisplay(string pdfFileLocation)
        {
            await DoPdfDisplay(pdfFileLocation, null);
        }

        protected async Task DoPdfDisplay(string pdfFileLocation, string title)
        {
            await DoPdfDisplay(pdfFileLocation, title, false);
        }

        protected async Task DoPdfDisplay(string pdfFileLocation, string title, bool presentedModally)
        {
            // A missing file throws here, unlike the certificate methods, which alert the user and
            // return.
            var pdfFile = await FileSystem.Current.GetFileFromPathAsync(pdfFileLocation);
            if (pdfFile == null)
            {
                throw new Exception("PDF file at " + pdfFileLocation + " does not exist.");
            }

            if (title == null)
            {
                title = pdfFile.Name;
            }

            // Only iOS uses the title and the modal flag; on platforms other than Android and iOS
            // nothing is shown.
            if (WelrodexShared.IsAndroid)
            {
                //View our pdf externally.
                var nativeOperations = Resolver.Resolve<INativeOperations>();
                nativeOperations.OpenFileExternally(pdfFileLocation, "application/pdf");

            }
            else if (WelrodexShared.IsIOS)
            {
                PDFPreviewPage pdfPreviewPage = new PDFPreviewPage(pdfFileLocation, title);
                pdfPreviewPage.PresentedModally = presentedModally;
                await Navigation.PushAsync(pdfPreviewPage);
            }
        }

        protected async Task PrintAndDisplayNewCompletionCertificate(string certificateName)
        {
            await PrintAndDisplayNewCompletionCertificate(certificateName, null, null);
        }

        protected async Task PrintAndDisplayNewCompletionCertificate(string certificateName, string email, string rank)
        {
            // The template location is stored as a relative setting and resolved to a full path; a
            // missing template produces an alert and no certificate.
            string certificateTemplatePath = WelrodexShared.RelativePathToFullPath(ApplicationSettings.TemplateCompletionCertificatePdfFileLocation);

            var certificateFile = await FileSystem.Current.GetFileFromPathAsync(certificateTemplatePath, CancellationToken.None);
            if (certificateFile == null)
            {
                await DisplayAlert("Error", "The pdf certificate form does not exist: " + certificateTemplatePath, "OK");
                return;
            }

            var nativeOperations = Resolver.Resolve<INativeOperations>();

            // A new GUID on each call gives every certificate its own file name, so earlier ones
            // are not overwritten; only the newest path is kept on the course info.
            string filePath = Path.Combine(nativeOperations.ExternalStoragePath, "CompletionCertificate" + Guid.NewGuid() + ".pdf");
            var pdfCertificateFile = await nativeOperations.CreateCourseCompletionPdfCertificate(certificateTemplatePath, filePath, certificateName: certificateName, email: email, rank: rank);

            var completionInfo = CourseCompletionInfo.CurrentCourseInfo;
            completionInfo.CompletionCertificatePath = pdfCertificateFile.Path;
            // This uses the synchronous Update, whereas the email callbacks call UpdateAsync.
            completionInfo.Update();

            await DoPdfDisplay(pdfCertificateFile.Path, "Certificate of Completion");
        }

        /// <summary>
        /// Get's and displays the existing certificate, if it exists.
        /// </summary>
        /// <returns></returns>
        protected async Task PrintAndDisplayExistingCompletionCertificate()
        {
            var existingCertificatePath = CourseCompletionInfo.CurrentCourseInfo.CompletionCertificatePath;

            // The path comes from the stored course record; if the file is no longer found, the
            // user gets an alert instead of the exception that DoPdfDisplay would throw.
            var certificateFile = await FileSystem.Current.GetFileFromPathAsync(existingCertificatePath);
            if (certificateFile == null)
            {
                // Debug builds show the missing path; other builds show a general message that
                // suggests restarting the course.
                if (WelrodexShared.IsDebug)
                {
                    await DisplayAlert("Error", "The pdf certificate form does not exist: " + existingCertificatePath, "OK");
                }
                else
                {
                    await DisplayAlert("Error", "The saved certificate cannot be found. Please contact support or restart the course.", "OK");
                }
                return;
            }

            await DoPdfDisplay(existingCertificatePath, "Certificate of Completion");
        }

        /// <summary>
        /// Removes viewed items for the current interface.
        /// </summary>
        /// <returns></returns>
        protected async Task RestartCourse()
        {
            //Remove viewed content for current interface.
            await SetIsLoadingAsync(true, true);

            // Viewed content, questionnaire scores and attempt states are all cleared before the
            // course info is reset, so the reloaded interface shows no earlier progress.
            await ViewedContentLib.ClearAllAsync();
            await QuestionnaireScoreLib.ClearAllAsync();
            await QuestionnaireAttemptStateLib.ClearAllAsync();

            CourseCompletionInfo.CurrentCourseInfo.Reset();

            // The main interface page is built while the loading indicator is still showing, and
            // the indicator is hidden before that page is swapped in.
            var interfacePage = await App.GetMainInterfacePage();

            await SetIsLoadingAsync(false, true);

            App.LoadCompletePage(interfacePage, true);
        }
    }
}
