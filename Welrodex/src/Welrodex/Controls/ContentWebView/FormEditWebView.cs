/*
 * Lets a page edit one form instance by talking to the form page through scripts. LoadFormValues
 * reads the instance's saved values once, reshapes them and pushes them into the page, then
 * restores saved photos. SaveForm starts page validation and waits on saveCompletion. That wait
 * ends only when SaveFormValues stores the values and runs the wrapped afterSaveAction, or when
 * DisplayFormErrorMessage or a failed store completes it. The dirty check works in two steps as
 * well: DoWithIsDirtyWarning keeps its actions in fields and asks the page, and
 * ExecuteIsDirtyActionResults acts on the answer and clears them.
 */
using System.Text.Json;
using Welrodex.Constants;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Generic;
using Welrodex.Services;
using Welrodex.Services.Generic;
using Welrodex.Utilities;
using System.Text.Json.Nodes;
using Newtonsoft.Json;

namespace Welrodex.Controls.ContentWebView;

public class FormEditWebView : ContentWebView
{
    /// <summary>
    /// Static, so it holds the handler from the most recently constructed FormEditWebView. SaveForm
    /// assigns this view to it again before validating, so it points at the view being saved.
    /// </summary>
    private static IContentWebViewClientHandler? _clientHandler;

    private FormInstance? _editingFormInstance;

    public bool HasLoadedValues { get; set; }

    /// <summary>
    /// The base constructor reads ClientHandler too, and as a virtual call it reaches this
    /// override. Each access returns a new handler.
    /// </summary>
    public sealed override IContentWebViewClientHandler ClientHandler => new ContentWebViewClientHandler();

    /// <summary>
    /// Resolved from App.ServiceProvider when the view is constructed. GetRequiredService throws if
    /// a service is not registered.
    /// </summary>
    private readonly IAlertService _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
    private readonly IFormInstanceService _formInstanceService = App.ServiceProvider.GetRequiredService<IFormInstanceService>();
    private readonly IFormValueService _formValueService = App.ServiceProvider.GetRequiredService<IFormValueService>();


    public FormEditWebView()
    {
        _clientHandler = ClientHandler;
        _clientHandler.AssignFormEditWebView(this);
    }
    
    public FormInstance? EditingFormInstance
    {
        get => _editingFormInstance;
        set => _editingFormInstance = value;
    }

    public ContentPage? CallerPage { get; set; }

    /// <summary>
    /// SaveForm replaces this with a wrapper around the caller's action. DisplayFormErrorMessage
    /// and the end of a successful SaveFormValues set it back to null.
    /// </summary>
    public System.Func<Task>? afterSaveAction = null;

    // The wait of the running SaveForm: a form error or a failed store ends it, or the Save and Print commands stay busy.
    private TaskCompletionSource? saveCompletion;

    /// <summary>
    /// Clears the pending action so it cannot run for this attempt. The wait is completed before
    /// the alert, so SaveForm returns without waiting for the user to dismiss it. TrySetResult does
    /// nothing if the wait was already completed.
    /// </summary>
    public async Task DisplayFormErrorMessage(string? errorMessage)
    {
        afterSaveAction = null;
        saveCompletion?.TrySetResult();
        await _alertService.DisplayAlert("Error", "Please fix these errors before continuing: " + errorMessage, "OK");
    }

    public async Task LoadFormValues()
    {

        // Values are pushed only once per view. The flag is also set when there is no JSON, so an
        // empty form is not queried again.
        if (HasLoadedValues)
        {
            return;
        }

        var formValuesJson =
            await _formValueService.GetFormValuesJsonStringForFormInstance(EditingFormInstance, false);

        if (!string.IsNullOrEmpty(formValuesJson))
        {
            // Newtonsoft gives each item's entries as plain objects, with strings, numbers, or
            // tokens for nested JSON.
            var valueList = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(formValuesJson);
            foreach (var item in valueList)
            {
                // Type is read through its text, so a numeric string works as well as a number. An
                // item without a numeric Type is left unchanged.
                if (item.TryGetValue("Type", out var typeObj) && int.TryParse(typeObj.ToString(), out int type))
                {
                    // For types 1 and 2, Value holds JSON encoded as a string. Parsing it turns,
                    // for example, the string "{\"a\":1}" into the object {"a":1}, which is
                    // written back nested instead of quoted. If parsing throws, the item keeps its
                    // string.
                    if (type == 1 || type == 2)
                    {
                        if (item.TryGetValue("Value", out var rawString))
                        {
                            try
                            {
                                // Убираем лишнее экранирование иначе выдает ошибку
                                var cleanedObj = JsonConvert.DeserializeObject(rawString.ToString()!);
                                item["Value"] = cleanedObj!;
                            }
                            catch (Exception e)
                            {
                            }
                        }
                    }
                }
            }

            // Re-serializing writes the parsed values inline. The same text is sent to the page
            // and used to restore photos.
            var normalizedJson = JsonConvert.SerializeObject(valueList);
            
            // IMPORTANT FOR ANDROID. Ensures that the Form is ready for data, or else the data will not populate.
            await Task.Delay(500);
            await EvaluateJavaScriptAsync(
                JavaScriptFunctions.SetFormValues(normalizedJson));

            await RestorePhotosFromJson(normalizedJson);
        }

        HasLoadedValues = true;
    }

    /// <summary>
    /// Handles only Type 3 items, whose Value is a file path. An item whose path is blank, whose
    /// file is missing or whose photo loads as null is skipped. An exception ends the whole pass,
    /// so later photos are not restored.
    /// </summary>
    private async Task RestorePhotosFromJson(string json)
    {
        try
        {
            using var doc = JsonDocument.Parse(json);

            if (doc.RootElement.ValueKind != JsonValueKind.Array)
            {
                return;
            }

            foreach (var item in doc.RootElement.EnumerateArray())
            {
                if (!item.TryGetProperty("Type",
                        out var typeProp)) continue;

                if (typeProp.GetInt32() != 3) continue;

                // The id, preview and path go into single-quoted script literals, so single quotes
                // in them are escaped.
                var questionId = item.GetProperty("QuestionId").GetString()?.Replace("'", "\\'");
                var filePath = item.GetProperty("Value").GetString();

                if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath)) continue;

                var photo = await FormPhotoUtility.LoadSavedPhotoFromFilePath(filePath);

                if (photo == null) continue;

                var preview = photo.Base64DataUrl.Replace("'", "\\'");
                // Backslashes become slashes before quotes are escaped, so the added escape
                // backslashes are kept. For example C:\a\b'c becomes C:/a/b\'c.
                var path = photo.FilePath.Replace("\\", "/").Replace("'", "\\'");

                await EvaluateJavaScriptAsync($"setFormPhoto('{questionId}', '{preview}', '{path}')");
            }
        }
        catch (Exception)
        {
        }
    }
    
    /// <summary>
    /// Method to begin saving the form
    /// </summary>
    public async Task SaveForm(Func<Task>? afterSaveAction = null)
    {
        // The local copy lets the wrapper complete this call's source even if a later SaveForm
        // replaces saveCompletion.
        var tcs = saveCompletion = new TaskCompletionSource();
        
        // The wrapper completes the wait first and then runs the caller's action, so SaveForm
        // resumes without waiting for that action. SetResult throws if it is called twice;
        // SaveFormValues clears the field after running it.
        this.afterSaveAction = async () =>
        {
            tcs.SetResult();
            
            if (afterSaveAction != null)
            { 
                await afterSaveAction();
            }
        };
        _clientHandler.AssignFormEditWebView(this);
        // Validation runs in the page and this call does not wait for it. The only wait is on the
        // completion source below.
        EvaluateJsOnWebView(JavaScriptFunctions.ValidateForm());

        await tcs.Task;
    }
    
    public async Task SaveFormValues(string valuesJson)
    {
        // Only an unsaved instance takes its name from the service, and only when the service
        // returns a non-empty name.
        if (!EditingFormInstance.HasBeenSaved)
        {
            var qualifiedName = await _formInstanceService.GetFormInstanceNameByIdAsync(EditingFormInstance.FormInstanceId);
            if (!string.IsNullOrEmpty(qualifiedName))
            {
                EditingFormInstance.FormInstanceName = qualifiedName;
            }
        }
        
        // The returned id replaces the instance's id before the values are stored under it.
        EditingFormInstance.FormInstanceId = await _formInstanceService.AddUpdateFormInstanceAsync(EditingFormInstance);

        try
        {
            // If storing fails, the error is shown and the wait is completed. The page script and
            // afterSaveAction are then not run.
            await _formInstanceService.SaveFormBulkValuesToFormInstance(EditingFormInstance, valuesJson);
            EditingFormInstance.HasBeenSaved = true;
        }
        catch (Exception e)
        {
            await _alertService.DisplayAlert("Error", e.Message, "Continue");
            saveCompletion?.TrySetResult();
            return;
        }

        await EvaluateJavaScriptAsync(JavaScriptFunctions.ResetFormBaseValues());
        Unfocus();
        
        if (afterSaveAction != null)
        {
            await afterSaveAction();
        }

        // Cleared so a later SaveFormValues that SaveForm did not start does not run this action
        // again.
        afterSaveAction = null;
    }

    /// <summary>
    /// These fields hold the actions for one pending dirty check. A second DoWithIsDirtyWarning
    /// before the answer arrives overwrites them.
    /// </summary>
    private Func<Task>? awaitingIsDirtyYesAction;
    private Func<Task>? awaitingIsDirtyNoAction;
    private Func<Task>? awaitingIsDirtyCleanAction;
    private string? awaitingIsDirtyMessage;
    
    /// <summary>
    /// The same action runs on "Yes" and when the form is clean. "No" runs nothing.
    /// </summary>
    public void DoWithIsDirtyWarning(Func<Task>? action)
    {
        DoWithIsDirtyWarning(action, null, action, 
            "There are unsaved changes to the form, are you sure you want to continue?");
    }

    public void DoWithIsDirtyWarning(Func<Task>? yesAction, Func<Task>? noAction, Func<Task>? cleanAction, string isDirtyMessage)
    {
        awaitingIsDirtyYesAction = yesAction;
        awaitingIsDirtyNoAction = noAction;
        awaitingIsDirtyCleanAction = cleanAction;
        awaitingIsDirtyMessage = isDirtyMessage;

        // The result is not awaited here. ExecuteIsDirtyActionResults acts on the answer.
        _ = EvaluateJavaScriptAsync(JavaScriptFunctions.GetFormIsDirty());
    }

    /// <summary>
    /// Shows the prompt only when the form is dirty and runs the stored action for that branch. All
    /// fields are reset after the action finishes, so a repeated answer finds no actions to run.
    /// </summary>
    public async Task ExecuteIsDirtyActionResults(bool isDirty)
    {
        if (isDirty)
        {
            if (await _alertService.DisplayAlert("Unsaved Changes", awaitingIsDirtyMessage, "Yes", "No"))
            {
                if (awaitingIsDirtyYesAction != null)
                {
                    await awaitingIsDirtyYesAction();
                }
            }
            else
            {
                if (awaitingIsDirtyNoAction != null)
                {
                    await awaitingIsDirtyNoAction();
                }
            }
        }
        else
        {
            if (awaitingIsDirtyCleanAction != null)
            {
                await awaitingIsDirtyCleanAction();
            }
        }

        awaitingIsDirtyYesAction = null;
        awaitingIsDirtyNoAction = null;
        awaitingIsDirtyCleanAction = null;
        awaitingIsDirtyMessage = null;
    }

    /// <summary>
    /// ContentWebView.EvaluateJsOnWebView is not virtual. A call made through a ContentWebView
    /// reference runs the base method instead of this one.
    /// </summary>
    public string EvaluateJsOnWebView(string js)
    {
        if (BuildConditions.IosBuild)
        {
            Eval(js);
        }
        else
        {
            _ = EvaluateJavaScriptAsync(js);
        }
        
        return string.Empty;
    }

    /// <summary>
    /// Nested type. Inside this class, the name FormValue means this type, not the FormValue
    /// imported from Welrodex.Models.GlobalDatabase.
    /// </summary>
    public class FormValue
    {
        public string? FormValueId { get; set; }

        public string? FormInstanceId { get; set; }

        public string? QuestionId { get; set; }

        public string? Value { get; set; }

        public int Type { get; set; }
    }
}
