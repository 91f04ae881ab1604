/*
 * The course's completion tab, adapted from the older version's LearningCourseCompletionPage,
 * LearningCourseCompletionResultsPage and their base page. Once every tracked item of the course is
 * complete it offers two things: sending the completion (name, DoD ID typed twice) by e-mail, and a
 * certificate of completion in the learner's name. The entries are checked on each change by the
 * validation models. Sending writes the completion record as XML, puts it base64-encoded into the
 * mail body and an .erg attachment, opens the mail composer to the course's recipient and records
 * the DoD ID. The certificate fills the course's PDF template and opens it; its path is kept, so it
 * can be shown again.
 */
using System.Xml.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Utilities;
using Welrodex.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Welrodex.ViewModels.LearningCourse;

public partial class CourseCompletionPageViewModel : ViewModelBase
{
    private readonly IAlertService _alertService;
    private readonly IAppSettingsService _appSettingsService;
    private readonly ICourseCompletionInfoService _courseCompletionInfoService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<CourseCompletionPageViewModel> _logger;
    private readonly INavigationService _navigationService;
    private readonly IQuestionnaireScoreService _questionnaireScoreService;
    private readonly IShareService _shareService;
    private readonly IViewedContentService _viewedContentService;

    /// <summary>
    /// There is one validation model for each form. Each is checked by its own command and reset
    /// once its form has been used successfully.
    /// </summary>
    [ObservableProperty] private CourseCompletionValidationModel _validationModel = new();
    [ObservableProperty] private CourseCertificateValidationModel _certificateValidationModel = new();

    /// <summary>
    /// These visibility flags are all set together in Appearing. After that, only SendCompletion
    /// and PrintCertificate change them.
    /// </summary>
    [ObservableProperty] private bool _courseIsIncomplete;
    [ObservableProperty] private bool _completionFormIsVisible;
    [ObservableProperty] private bool _completionSent;
    [ObservableProperty] private bool _certificateFormIsVisible;
    [ObservableProperty] private bool _reprintCertificateIsVisible;

    /// <summary>
    /// Setting this value re-evaluates SendCompletionCommand's CanExecute, so sending follows the
    /// most recent Validate result.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SendCompletionCommand))]
    private bool _completionFormIsValid;

    /// <summary>
    /// This works like CompletionFormIsValid, but drives PrintCertificateCommand's CanExecute from
    /// the last certificate validation.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(PrintCertificateCommand))]
    private bool _certificateFormIsValid;

    public CourseCompletionPageViewModel(
        IAlertService alertService,
        IAppSettingsService appSettingsService,
        ICourseCompletionInfoService courseCompletionInfoService,
        IFileAccessService fileAccessService,
        ILogger<CourseCompletionPageViewModel> logger,
        INavigationService navigationService,
        IQuestionnaireScoreService questionnaireScoreService,
        IShareService shareService,
        IViewedContentService viewedContentService)
    {
        _alertService = alertService;
        _appSettingsService = appSettingsService;
        _courseCompletionInfoService = courseCompletionInfoService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _navigationService = navigationService;
        _questionnaireScoreService = questionnaireScoreService;
        _shareService = shareService;
        _viewedContentService = viewedContentService;
    }

    [RelayCommand]
    private async Task Appearing()
    {
        try
        {
            // Completion is worked out again on each appearance, so progress made in other tabs
            // since the last visit is reflected.
            var courseIsComplete = await _courseCompletionInfoService.CurrentRunningCourseIsComplete(_viewedContentService);
            var completionInfo = _courseCompletionInfoService.GetCurrentCourseCompletionInfo();

            CourseIsIncomplete = !courseIsComplete;
            // A completion counts as sent when its record holds a DoD ID. SendCompletion stores
            // that ID only after the mail composer call has returned.
            CompletionSent = !string.IsNullOrEmpty(completionInfo?.CourseCompletionInfoDODID);
            // For example, a course that is complete, with completion e-mail enabled and a DoD ID
            // stored, hides the form and shows it as sent.
            CompletionFormIsVisible = courseIsComplete && _appSettingsService.EnableCourseCompletionEmail && !CompletionSent;
            // Reprinting needs a stored path whose file still exists. If the file has been
            // deleted, the certificate form is shown again instead. The check on the path ensures
            // completionInfo is not null by the time FileExists is reached.
            ReprintCertificateIsVisible = courseIsComplete &&
                                          !string.IsNullOrEmpty(completionInfo?.CompletionCertificatePath) &&
                                          _fileAccessService.FileExists(completionInfo.CompletionCertificatePath);
            // For a complete course, exactly one of the reprint option and the certificate form is
            // visible. For an incomplete course, neither is.
            CertificateFormIsVisible = courseIsComplete && !ReprintCertificateIsVisible;
        }
        catch (Exception ex)
        {
            // After a failure, the flags keep the values they had before this appearance.
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    [RelayCommand]
    private void Validate()
    {
        // This runs on each change to the entries, and its result enables or disables
        // SendCompletionCommand.
        CompletionFormIsValid = ValidationModel.Validate();
    }

    [RelayCommand]
    private void CertificationValidationModelHandler()
    {
        // This runs on each change to the certificate entries, and its result enables or disables
        // PrintCertificateCommand.
        CertificateFormIsValid = CertificateValidationModel.Validate();
    }

    /// <summary>
    /// The record that is created when the course is first completed, dated then; later calls get
    /// the stored one.
    /// </summary>
    private async Task<CourseCompletionInfo> GetOrCreateCompletionInfoAsync()
    {
        // Sending and printing both go through this method, so they share one record and one
        // completion date. That date is when the first of those two actions ran, not when the last
        // item was viewed.
        var completionInfo = _courseCompletionInfoService.GetCurrentCourseCompletionInfo();
        if (completionInfo != null)
        {
            return completionInfo;
        }

        completionInfo = new CourseCompletionInfo
        {
            CompletionDate = DateTime.Now,
            CompletionDateIsSet = true
        };
        // The new record is saved at once, so a later failure in the caller still leaves the
        // record and its date stored.
        await _courseCompletionInfoService.AddCourseCompletionInfoAsync(completionInfo);
        return completionInfo;
    }

    [RelayCommand(CanExecute = nameof(CompletionFormIsValid))]
    private async Task SendCompletion()
    {
        // CanExecute reflects the last Validate run. Checking again here uses the entries as they
        // are now.
        if (!ValidationModel.Validate())
        {
            await _alertService.DisplayAlert("Error", "Please fix the errors on the form before proceeding.");
            return;
        }

        // Only a service that reports offline stops the send. If no connectivity service is
        // registered, sending goes ahead.
        if (App.ServiceProvider.GetService<IConnectivityService>() is { IsConnected: false })
        {
            await _alertService.DisplayAlert("Error", "An Internet connection is needed to send the course completion.");
            return;
        }

        try
        {
            var completionInfo = await GetOrCreateCompletionInfoAsync();
            // The trimmed ID is the one written into the record XML and the one stored afterwards.
            // The name is trimmed the same way.
            var dodId = ValidationModel.DodId.Trim();
            var completionXml = await GetCourseCompletionXmlAsync(completionInfo, dodId, ValidationModel.Name.Trim());

            // For completion id 42 the files are 42.xml (the record) and 42.erg (its base64 text,
            // the attachment) in the completions folder; earlier files of the same id are replaced.
            var completionsLocation = _fileAccessService.CompletionsLocation;
            // The completions folder is created before the writes below use it.
            _fileAccessService.CreateDirectory(completionsLocation);
            var xmlFilePath = _fileAccessService.CombinePaths(completionsLocation, $"{completionInfo.CourseCompletionInfoId}.xml");
            var ergFilePath = _fileAccessService.CombinePaths(completionsLocation, $"{completionInfo.CourseCompletionInfoId}.erg");

            await _fileAccessService.WriteAllTextAsync(xmlFilePath, completionXml.ToString());
            // The base64 text is made from the bytes of the file as written, so decoding the
            // attachment or the mail block gives back the .xml file exactly.
            var base64Completion = Convert.ToBase64String(await _fileAccessService.ReadAllBytesAsync(xmlFilePath));
            await _fileAccessService.WriteAllTextAsync(ergFilePath, base64Completion);

            // The body carries the course number, the warning text and the same base64 text as the
            // attachment, set between the BEGIN and END marker lines.
            var messageBody = _appSettingsService.CourseNumber +
                              " \n\nDo not change the subject line or the text in the body of this email.  Changing the subject line or the text in the body may prevent credit for completing this course.\n\n" +
                              $"-----BEGIN CERTIFICATE BLOCK-----\n{base64Completion}\n-----END CERTIFICATE BLOCK-----";

            // There is a single recipient and subject, both taken from settings. The .erg file is
            // attached with the type "application/base64".
            await _shareService.ComposeEmailAsync(
                new[] { _appSettingsService.CourseCompletionRecipientEmail },
                _appSettingsService.CourseCompletionEmailSubject,
                messageBody,
                new[] { new EmailAttachment(ergFilePath, "application/base64") });

            // The ID is stored once the composer call returns without throwing. From then on,
            // Appearing treats the completion as sent.
            completionInfo.CourseCompletionInfoDODID = dodId;
            await _courseCompletionInfoService.UpdateCourseCompletionInfoAsync(completionInfo);

            CompletionSent = true;
            CompletionFormIsVisible = false;
            ValidationModel.Reset();
        }
        catch (Exception ex)
        {
            // The raw exception message is shown to the user as well as being logged.
            _logger.LogError("Exception: {message}", ex.Message);
            await _alertService.DisplayAlert("Error", ex.Message);
        }
    }

    /// <summary>
    /// The completion record: the course, the learner, the completion date and the best score of
    /// each questionnaire.
    /// </summary>
    private async Task<XDocument> GetCourseCompletionXmlAsync(CourseCompletionInfo completionInfo, string dodId, string name)
    {
        // A null result from the score service becomes an empty list, which gives an empty
        // QuestionnaireScores element.
        var scores = await _questionnaireScoreService.GetAllHighestRecordedQuestionnaireScoresAsync() ?? new List<QuestionnaireScore>();

        // A null course number or title becomes an empty element. The date is written in 24-hour
        // form with no time zone offset.
        return new XDocument(
            new XElement("CourseCompletion",
                new XElement("CourseCompletionId", completionInfo.CourseCompletionInfoId),
                new XElement("CourseNumber", _appSettingsService.CourseNumber ?? string.Empty),
                new XElement("CourseTitle", _appSettingsService.CourseTitle ?? string.Empty),
                new XElement("Name", name),
                new XElement("DodId", dodId),
                new XElement("CompletionDate", completionInfo.CompletionDate.ToString("yyyy-MM-ddTHH:mm:ss")),
                new XElement("QuestionnaireScores",
                    scores.Select(x => new XElement("QuestionnaireScore",
                        new XAttribute("QuestionnaireId", x.QuestionnaireId),
                        new XAttribute("QuestionnaireName", x.QuestionnaireName ?? string.Empty),
                        new XAttribute("Score", x.Score))))));
    }

    [RelayCommand(CanExecute = nameof(CertificateFormIsValid))]
    private async Task PrintCertificate()
    {
        // This is the same re-check as in SendCompletion, using the certificate entries as they
        // are now.
        if (!CertificateValidationModel.Validate())
        {
            await _alertService.DisplayAlert("Error", "Please fix the errors on the form before proceeding.");
            return;
        }

        // Slashes at both ends of the setting are trimmed before it is combined with the assets
        // folder: "/cert/form.pdf/" becomes "cert/form.pdf".
        var templatePath = _fileAccessService.CombinePaths(_fileAccessService.GetCurrentConfigAssetsLocation(),
            _appSettingsService.TemplateCompletionCertificatePdfFileLocation.Trim('/'));
        if (!_fileAccessService.FileExists(templatePath))
        {
            // The alert names the full path that was looked for.
            await _alertService.DisplayAlert("Error", "The pdf certificate form does not exist: " + templatePath);
            return;
        }

        try
        {
            var completionInfo = await GetOrCreateCompletionInfoAsync();
            // The date format comes from the setting, and falls back to "MM/dd/yyyy" when the
            // setting is absent.
            var dateFormat = _appSettingsService.GetStringValueForSettingByNameWithDefault(
                "CompletionCertificateCompletionDateFormat", "MM/dd/yyyy", cascade: true);

            // The template's fields are named after what they hold; fields the template lacks are
            // skipped. A new file name each time keeps earlier certificates.
            var values = new List<FormValue>
            {
                new() { QuestionId = "Name", Value = CertificateValidationModel.Name.Trim(), Type = FormValue.FormValueType.Text },
                new() { QuestionId = "CourseTitle", Value = _appSettingsService.CourseTitle, Type = FormValue.FormValueType.Text },
                new() { QuestionId = "CourseNumber", Value = _appSettingsService.CourseNumber, Type = FormValue.FormValueType.Text },
                new() { QuestionId = "CompletionDate", Value = completionInfo.CompletionDate.ToString(dateFormat), Type = FormValue.FormValueType.Text }
            };
            // The template is read as bytes and filled with the values above. The path that is
            // returned is the one stored and shown.
            var certificatePath = PdfUtility.CreateFilledPdfTemplate(values,
                await _fileAccessService.ReadAllBytesAsync(templatePath),
                $"CompletionCertificate{Guid.NewGuid()}.pdf");

            // Storing the path lets Appearing and ReprintCertificate find this certificate later.
            completionInfo.CompletionCertificatePath = certificatePath;
            await _courseCompletionInfoService.UpdateCourseCompletionInfoAsync(completionInfo);

            // The form is cleared and swapped for the reprint option, which matches what Appearing
            // would now show.
            CertificateValidationModel.Reset();
            CertificateFormIsVisible = false;
            ReprintCertificateIsVisible = true;

            // The new certificate is opened straight away.
            ShowCertificate(certificatePath);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            await _alertService.DisplayAlert("Error", ex.Message);
        }
    }

    [RelayCommand]
    private async Task ReprintCertificate()
    {
        // The path is read again from the stored record. A missing record, an empty path or a
        // deleted file all lead to the alert below.
        var certificatePath = _courseCompletionInfoService.GetCurrentCourseCompletionInfo()?.CompletionCertificatePath;
        if (string.IsNullOrEmpty(certificatePath) || !_fileAccessService.FileExists(certificatePath))
        {
            await _alertService.DisplayAlert("Error",
                "The saved certificate cannot be found. Please contact support or restart the course.");
            return;
        }

        ShowCertificate(certificatePath);
    }

    private void ShowCertificate(string certificatePath)
    {
        // The certificate opens on the PDF page under the title "Certificate of Completion".
        _navigationService.PdfPageNavigationHandler(certificatePath,
            new NavigationParameter { ContentPageTitle = "Certificate of Completion" });
    }
}
