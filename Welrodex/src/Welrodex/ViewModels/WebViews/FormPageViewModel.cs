/*
 * View model for a page that shows an HTML form in a web view and manages saved drafts of that
 * form. GetWebViewSource reads the form's HTML from the assets folder and exposes it as
 * WebViewSource; on iOS it may first inject resource references, inline the assets and save the
 * result back to disk. LoadDrafts fills FormInstanceList from the instance service, and the relay
 * commands load, rename, delete, print or reset drafts against that list. LoadDraft and NewDraft
 * call into FormPage, so FormPage must be assigned before those commands run. EditingFormInstance
 * is backed by a static field, so every FormPageViewModel shares the same current draft, which
 * SaveAndExportPdfAsync turns into a filled PDF.
 */
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Controls;
using Welrodex.Controls.ContentWebView;
using Welrodex.Extensions;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Pages.Forms;
using System.Collections.ObjectModel;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Utilities;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Devices;

namespace Welrodex.ViewModels.WebViews;

public partial class FormPageViewModel : GenericInterfacePageViewModel
{
    private readonly IAlertService _alertService;
    private readonly IFormService _formService;
    private readonly IFormInstanceService _formInstanceService;
    private readonly IFormValueService _formValueService;
    private readonly INavigationService _navigationService;
    private readonly IWebViewHtmlService _webViewHtmlService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<GenericInterfacePageViewModel> _logger;

    [ObservableProperty] private HtmlWebViewSource? _webViewSource;
    
    /// <summary>
    /// Created once in the constructor and only changed in place, so bindings keep the same
    /// collection instance.
    /// </summary>
    public ObservableCollection<FormInstance> FormInstanceList { get; }
    
    public FormPage FormPage { get; set; }

    /// <summary>
    /// Static, so the draft chosen through one view model is seen by all of them. LoadDraft and
    /// PrintDraft set it, and SaveAndExportPdfAsync reads it.
    /// </summary>
    private static FormInstance? _editingFormInstance;
    public FormInstance? EditingFormInstance
    {
        get => _editingFormInstance;
        set
        {
            _editingFormInstance = value;
            OnPropertyChanged();
        }
    }

    public FormPageViewModel(IAlertService alertService,
        IAppSettingsService appSettingsService,
        IContentWebViewClientHandler contentWebViewClientHandler,
        IFileAccessService fileAccessService,
        IFormService formService,
        IFormInstanceService formInstanceService,
        IFormValueService formValueService,
        ILogger<GenericInterfacePageViewModel> logger,
        INavigationService navigationService,
        IShareService shareService,
        IWebViewHtmlService webViewHtmlService)
        : base(appSettingsService, contentWebViewClientHandler, fileAccessService, logger, shareService)
    {
        _alertService = alertService;
        _formService = formService;
        _formInstanceService = formInstanceService;
        _formValueService = formValueService;
        _navigationService = navigationService;
        _webViewHtmlService = webViewHtmlService;
        _fileAccessService = fileAccessService;
        _logger = logger;
        
        FormInstanceList = new ObservableCollection<FormInstance>();
    }

    private async Task<Form?> GetTargetForm(Guid formId)
    {
        return await _formService.GetFormByIdAsync(formId);
    }

    public FormInstance? GetFormInstance(Form form)
    {
        // Falls back to an empty FormInstance when the service returns null, so callers never get
        // null despite the nullable return type.
        return _formInstanceService.GetNewFormInstance(form) ?? new FormInstance();
    }

    public async Task GetWebViewSource(string targetPath)
    {
        _logger.LogInformation("GetWebViewSource invoked");

        // Trim('/') removes slashes at both ends so the path combines relative to Assets; for
        // example "/forms/a.html" becomes "forms/a.html".
        var fullPath = _fileAccessService.CombinePaths(_fileAccessService.Assets, targetPath.Trim('/'));
        var htmlFolderPath = Path.GetDirectoryName(fullPath);

        // A missing file returns quietly and leaves the previous WebViewSource in place.
        if (!File.Exists(fullPath))
        {
            return;
        }

        var htmlContent = await File.ReadAllTextAsync(fullPath);
        // Sanitising happens before the iOS check, so the marker tests below look at the sanitised
        // HTML.
        htmlContent = _webViewHtmlService.SanitizeTrunkFormReferences(htmlContent);

        // Flatten assets on iOS
        if (DeviceInfo.Platform == DevicePlatform.iOS &&
            (!htmlContent.Contains("ra-form-functionality.js", StringComparison.OrdinalIgnoreCase) ||
            !htmlContent.Contains("ra-form.css", StringComparison.OrdinalIgnoreCase)))
        {
            // Runs only on iOS and only when either the functionality script or the form
            // stylesheet name is absent. The processed HTML is then written over the source file,
            // so later calls read the rewritten version.
            htmlContent = await AddRequiredResourcesReferences(htmlContent);
            htmlContent = await _webViewHtmlService.FlattenAssetsIntoHtmlAsync(htmlContent, htmlFolderPath);
            await File.WriteAllTextAsync(fullPath, htmlContent);
        }
        
        WebViewSource = new HtmlWebViewSource
        {
            Html = htmlContent,
            BaseUrl = "file://" + (htmlFolderPath + "/")
        };
    }

    public async Task LoadDrafts(Form form)
    {
        // The clear and the refill both run on the main thread because the collection is bound to
        // the UI; the service query is awaited inside the lambda.
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            FormInstanceList.Clear();
            foreach (var instance in await _formInstanceService.GetAllFormInstancesForFormAsync(form))
            {
                FormInstanceList.Add(instance);
            }
            OnPropertyChanged(nameof(FormInstanceList));
        });
    }
    [RelayCommand]
    private void LoadDraft(FormInstance selectedDraft)
    {
        // Command parameters can arrive as null, so null is ignored here.
        if (selectedDraft == null) return;
        EditingFormInstance = selectedDraft;
        FormPage.LoadFormValues(selectedDraft);
        CloseMenu();
    }
    
    private async Task<string> AddRequiredResourcesReferences(string htmlContent)
    {
        // Each call takes the output of the previous one; where each tag ends up depends on how
        // the insert methods place it.
        htmlContent = await _webViewHtmlService.InsertScriptTagAsync(htmlContent, "js/ra-form-validation.js");
        htmlContent = await _webViewHtmlService.InsertScriptTagAsync(htmlContent, "js/ra-form-parser.js");
        htmlContent = await _webViewHtmlService.InsertScriptTagAsync(htmlContent, "js/ra-form-functionality.js");
        htmlContent = await _webViewHtmlService.InsertScriptTagAsync(htmlContent, "js/ra-date-format.js");
        htmlContent = await _webViewHtmlService.InsertScriptTagAsync(htmlContent, "js/ra-fastclick.js");
        htmlContent = await _webViewHtmlService.InsertScriptTagAsync(htmlContent, "js/ra-jquery.min.js");
        htmlContent = await _webViewHtmlService.InsertStyleSheetTagAsync(htmlContent, "css/ra-form.css");
        return htmlContent;
    }
    
    /// <summary>
    /// Reads EditingFormInstance throughout, so a draft must already be selected. The PDF is built
    /// before the PII warning, and the preview opens only if the user accepts that warning.
    /// </summary>
    public async Task SaveAndExportPdfAsync(Form form, bool isNew)
    {
        try
        {
            // Get assets location
            var assetsLocation = _fileAccessService.GetCurrentConfigAssetsLocation();

            // Collect the values
            var values = await _formValueService.GetAllFormValuesForFormInstanceAsync(EditingFormInstance);

            // Load the PDF template
            var pdfTemplatePath = form.FormPdfTemplateSource.TrimStart('/', '\\');
            // TrimStart above strips leading separators so the template path combines as relative
            // to the assets location.
            var pdfTemplateBytes = File.ReadAllBytes(_fileAccessService.CombinePaths(assetsLocation, pdfTemplatePath));
            // The output file is named after the draft; "Inspection" gives "Inspection.pdf".
            var pdfTemplateName = EditingFormInstance.FormInstanceName + ".pdf";

            // Fill the values into the template fields
            var outputPath = PdfUtility.CreateFilledPdfTemplate(values, pdfTemplateBytes, pdfTemplateName);
            
            // Show PII warning and await the result
            if (await _alertService.DisplayPiiWarningAlert("Export"))
            {
                try
                {
                    // If no output file exists, nothing is shown and no message appears.
                    if (outputPath != null && _fileAccessService.FileExists(outputPath))
                    {
                        _navigationService.PdfPageNavigationHandler(outputPath, new NavigationParameter
                        {
                            ContentPageTitle = "Preview PDF",
                            ModalPage = true
                        });
                    }
                }
                catch (Exception exportException)
                {
                    // Navigation errors show their own message here; any other failure reaches the
                    // outer catch, which logs it and shows a generic message.
                    await _alertService.DisplayAlert("Export Error", exportException.Message, "OK");
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error creating or displaying filled PDF");
            await _alertService.DisplayAlert("Error", "Error creating or displaying filled PDF", "OK");
        }
        finally
        {
            // Only remove non-draft form instances if the user has exported the form as PDF
            if (isNew)
            {
                // The finally block runs on every path, including a failed build or a declined
                // warning. For a new instance it deletes the record, removes it from the list and
                // clears HasBeenSaved.
                await _formInstanceService.DeleteFormInstanceAsync(EditingFormInstance);
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The removal is posted to the main thread, so it may happen after
                    // HasBeenSaved is reset below.
                    FormInstanceList.Remove(EditingFormInstance);
                });
                EditingFormInstance.HasBeenSaved = false;
            }
        }
    }
    
    public void CloseForm() => _navigationService.CloseModal();
    
    [RelayCommand]
    private void ShowDraftInfo(FormInstance selectedDraft)
    {
        if (selectedDraft == null) return;

        foreach (var draft in FormInstanceList)
        {
            // Works as a toggle where at most one draft is expanded. With A expanded, tapping B
            // collapses A and expands B. Tapping B again collapses all drafts.
            draft.IsExpanded = draft == selectedDraft && !selectedDraft.IsExpanded;
        }

        OnPropertyChanged(nameof(FormInstanceList));
    }
    
    [RelayCommand]
    private async Task PrintDraft(FormInstance selectedDraft)
    {
        if (selectedDraft == null) return;

        try
        {
            var blankForm = await GetTargetForm(selectedDraft.FormId);
            if (blankForm == null)
            {
                await _alertService.DisplayAlert("Error", "Associated form not found.", "OK");
                return;
            }

            EditingFormInstance = selectedDraft;
            // An empty id marks the draft as new, which makes SaveAndExportPdfAsync delete it
            // afterwards.
            var isNew = EditingFormInstance.FormInstanceId == Guid.Empty;

            await SaveAndExportPdfAsync(blankForm, isNew);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to print draft.");
            await _alertService.DisplayAlert("Error", "Failed to print draft.", "OK");
        }
    }

    
    [RelayCommand]
    private async Task DeleteDraft(FormInstance selectedDraft)
    {
        if (selectedDraft == null) return;

        // Cancelling returns before anything is deleted.
        var confirm = await _alertService.DisplayConfirmationAlert("Are you sure you want to delete this draft?", "Delete Draft", "Delete", "Cancel");
        if (!confirm) return;

        try
        {
            await _formInstanceService.DeleteFormInstanceAsync(selectedDraft);
            // The list is updated only after the database delete succeeds; if the delete throws,
            // the draft stays visible.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                FormInstanceList.Remove(selectedDraft);
            });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to delete draft.");
            await _alertService.DisplayAlert("Error", "Failed to delete draft.", "OK");
        }
    }
    
    [RelayCommand]
    private async Task EditDraftName(FormInstance selectedDraft)
    {
        if (selectedDraft == null) return;

        var newName = await _alertService.DisplayPromptAsync("Edit Draft Name", "Enter a new name for this draft:", selectedDraft.FormInstanceName ?? string.Empty, "OK", "Cancel");
        // A cancelled prompt or a blank entry leaves the name unchanged.
        if (string.IsNullOrWhiteSpace(newName)) return;

        // The name is changed in memory before saving, so it keeps the new value even if the save
        // below fails.
        selectedDraft.FormInstanceName = newName;

        try
        {
            await _formInstanceService.AddUpdateFormInstanceAsync(selectedDraft);

            MainThread.BeginInvokeOnMainThread(() =>
            {
                // An index of -1 means the draft is no longer listed, so nothing is reinserted.
                var index = FormInstanceList.IndexOf(selectedDraft);
                if (index >= 0)
                {
                    FormInstanceList.RemoveAt(index);
                    FormInstanceList.Insert(index, selectedDraft); // Re-trigger UI update
                }
            });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to update draft name.");
            await _alertService.DisplayAlert("Error", "Failed to update draft name.", "OK");
        }
    }

    [RelayCommand]
    private void NewDraft()
    {
        _logger.LogDebug("Creating new draft");

        // The flag is set before ResetCommand executes so that the reset sees it.
        FormPage.SkipResetConfirmation = true;
        FormPage.ResetCommand.Execute(null);

        CloseMenu();
    }

    private static void CloseMenu()
    {
        // Acts only when the first modal page of the first window is a FormFlyoutPage; in every
        // other case nothing happens.
        if (Application.Current?.Windows[0].Page?.Navigation.ModalStack[0] is FormFlyoutPage flyoutPage)
        {
            flyoutPage.IsPresented = false;
        }
    }
}
