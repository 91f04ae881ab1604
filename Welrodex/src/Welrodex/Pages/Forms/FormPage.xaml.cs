/*
 * Code-behind for a page that hosts a form in a web view and adds toolbar commands to it. The
 * constructor gives the view model and the web view one shared EditingFormInstance. OnAppearing
 * then loads drafts, asks for media permission and loads the template HTML and the form values
 * once. Save, Reset and Print first return early when a presented FormFlyoutPage sits at the
 * bottom of the modal stack. Otherwise they pass the work to the web view's SaveForm or to the
 * view model. The HasBeenSaved flag on the shared instance decides whether Save asks for a draft
 * name. Navigations to "app:" URLs are cancelled and handed to the web view's client handler.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Converters;
using Microsoft.Extensions.DependencyInjection;
using Welrodex.ViewModels.WebViews;
using Welrodex.Pages.Templates;
using Welrodex.Constants;
using Welrodex.Helpers;
using Welrodex.Services;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Welrodex.Pages.Forms;

public partial class FormPage : BackgroundImageBase
{
    private readonly FormPageViewModel _viewModel;
    
    /// <summary>
    /// Each constructor call replaces this with the newest page, so it points at the most recently
    /// created FormPage.
    /// </summary>
    public static FormPage CurrentInstance { get; private set; }
    private Models.ContentDatabase.Form EditingForm { get; }

    public FormPage(Models.ContentDatabase.Form form, Models.GlobalDatabase.FormInstance? formInstance = null, FormPageViewModel? viewModel = null, bool useAlternatePresentation = false, Models.Navigation.NavigationParameter? parameters = null)
    {
        InitializeComponent();
        // With no view model passed in, one is taken from the application's service provider.
        _viewModel = viewModel ?? App.ServiceProvider.GetRequiredService<FormPageViewModel>();
        BindingContext = _viewModel;
        CurrentInstance = this;
        
        _viewModel.FormPage = this;

        EditingForm = form;
        var instance = formInstance ?? _viewModel.GetFormInstance(form);
        // Both sides hold the same instance object, so values the web view edits are the values
        // the view model saves.
        _viewModel.EditingFormInstance = FormEditWebView.EditingFormInstance = instance;

        //Saving
        ToolbarItems.Add(new ToolbarItem()
        {
            Text = "Save",
            IconImageSource = new FontImageSource
            {
                Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Colors.White,
                FontFamily = "BootstrapIcons",
                Glyph = "\uf7c5",
                Size = 20,
            },
            Priority = 0,
            Order = ToolbarItemOrder.Primary,
            Command = SaveCommand
        });

        //Reset
        ToolbarItems.Add(new ToolbarItem()
        {
            Text = "Reset",
            IconImageSource = new FontImageSource
            {
                Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Colors.White,
                FontFamily = "BootstrapIcons",
                Glyph = "\uf117",
                Size = 20,
            },
            Priority = 1,
            Order = ToolbarItemOrder.Primary,
            Command = ResetCommand
        });

        //Print
        if (!string.IsNullOrEmpty(form.FormPdfTemplateSource))
        {
            // Print is added only when the form has a non-empty PDF template. The toolbar
            // priorities stay ordered 0 to 3.
            ToolbarItems.Add(new ToolbarItem()
            {
                Text = "Print",
                IconImageSource = new FontImageSource
                {
                    Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Colors.White,
                    FontFamily = "BootstrapIcons",
                    Glyph = "\uf500",
                    Size = 20,
                },
                Priority = 2,
                Order = ToolbarItemOrder.Primary,
                Command = PrintCommand
            });
        }

        //Close
        ToolbarItems.Add(new ToolbarItem()
        {
            Text = "Close",
            IconImageSource = new FontImageSource
            {
                Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Colors.White,
                FontFamily = "BootstrapIcons",
                Glyph = "\uf659",
                Size = 20,
            },
            Priority = 3,
            Order = ToolbarItemOrder.Primary,
            Command = CloseCommand
        });
    }

    /// <summary>
    /// The method is async void, so exceptions cannot reach a caller and are caught and written to
    /// the console here.
    /// </summary>
    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();

            await _viewModel.LoadDrafts(EditingForm);
            
            // LoadDrafts has already run at this point. A refusal only stops the template and
            // values from loading.
            if (!await CheckAndRequestMediaPermissionsAsync())
            {
                await DisplayAlert("Permission Required",
                    "Please allow file and media access to use this form. You can enable it in app settings.", "OK");
                return;
            }

            // Returns when values are already loaded or when no template exists. Without this,
            // each time the page reappears it would reload the HTML and the values.
            if (FormEditWebView.HasLoadedValues || EditingForm.FormTemplateSource == null)
                return;

            // Awaited before LoadFormValues so the values go into the newly loaded HTML.
            await _viewModel.GetWebViewSource(EditingForm.FormTemplateSource);

            //Have to redo row setup, since the HTML is reloaded.
            await FormEditWebView.LoadFormValues();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }
    
    [RelayCommand]
    private void Close()
    {
        // The cast gives null when the bottom modal page is not a FormFlyoutPage, and then the
        // form closes.
        var flyout = Application.Current?.Windows[0].Page?.Navigation.ModalStack[0] as FormFlyoutPage;
        if (flyout is { IsPresented: true })
        {
            return;
        }

        _viewModel.CloseForm();
    }
    
    /// <summary>
    /// Callers can set this to true to skip the prompt. Reset also uses it to hold the dialog's
    /// answer.
    /// </summary>
    public bool SkipResetConfirmation { get; set; }
    
    [RelayCommand]
    private async Task Reset()
    {
        try
        {
            if (!SkipResetConfirmation)
            {
                // If the FlyoutPage is shown, the back button on Android was pressed and should close the flyout page. No need to close the form.
                var flyout = Application.Current?.Windows[0].Page?.Navigation.ModalStack[0] as FormFlyoutPage;
                if (flyout is { IsPresented: true })
                {
                    return;
                }

                // Storing the answer here lets the single check below cover both the prompted and
                // the pre-approved path.
                SkipResetConfirmation = await DisplayAlert("Reset", "Are you sure you want to reset the form?", "Yes", "No");
            }
            
            if (SkipResetConfirmation)
            {
                // Cleared so the next Reset asks again unless a caller sets it once more.
                SkipResetConfirmation = false;

                // The fresh instance replaces the old one on both the view model and the web view.
                // HasLoadedValues is cleared so LoadFormValues applies it, and HasBeenSaved is
                // cleared so the next Save asks for a name.
                var instance = _viewModel.GetFormInstance(EditingForm);
                _viewModel.EditingFormInstance = instance;
                FormEditWebView.EditingFormInstance = instance;
                FormEditWebView.HasLoadedValues = false;
                _viewModel.EditingFormInstance.HasBeenSaved = false;

                // Clears the HTML fields before the new instance's values are loaded into them.
                await FormEditWebView.EvaluateJavaScriptAsync(JavaScriptFunctions.ResetForm());

                await FormEditWebView.LoadFormValues();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }
    
    private async void WebViewOnNavigating(object? sender, WebNavigatingEventArgs eventArgs)
    {
        try
        {
            if (!eventArgs.Url.StartsWith("app:"))
                return;

            // Set before the first await, because the web view reads the event args once the
            // handler returns at that await.
            eventArgs.Cancel = true;

            // The intercepted URL goes to the client handler with a null second argument.
            if (await FormEditWebView.ClientHandler.InterceptClientRequest(eventArgs.Url, null))
                return;
        }
        catch (Exception)
        {
        }
    }

    [RelayCommand]
    private async Task Save()
    {
        try
        {
            // If the FlyoutPage is shown, the back button on Android was pressed and should close the flyout page. No need to close the form.
            var flyout = Application.Current?.Windows[0].Page?.Navigation.ModalStack[0] as FormFlyoutPage;
            if (flyout is { IsPresented: true })
            {
                return;
            }
            
            // Only an instance that has never been saved is given a name. A null result means
            // Cancel, and then nothing is saved.
            if (_viewModel.EditingFormInstance.HasBeenSaved == false)
            {
                // The arguments are: "(Unnamed draft)" as placeholder, -1 for no length limit, the
                // default keyboard and an empty starting text.
                var result = await DisplayPromptAsync("Draft Name", "", "OK", "Cancel", "(Unnamed draft)", -1, null, "");
                if (result != null)
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        // An empty entry, such as pressing OK without typing, gets the same name
                        // the placeholder shows.
                        result = "(Unnamed draft)";
                    }

                    _viewModel.EditingFormInstance.FormInstanceName = result;
                    // SaveForm runs this callback after saving. Reloading the drafts lets the new
                    // draft appear before the user is told it was saved.
                    await FormEditWebView.SaveForm(async () =>
                    {
                        await _viewModel.LoadDrafts(EditingForm);
                        await DisplayAlert("Form Saved", "The form has been successfully saved.", "OK");
                    });
                }
            }
            else
            {
                // An instance that was saved before is saved again without a prompt, so it keeps
                // its current name.
                await FormEditWebView.SaveForm(async () =>
                {
                    await _viewModel.LoadDrafts(EditingForm);
                    await DisplayAlert("Form Saved", "The form has been successfully saved.", "OK");
                });
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    [RelayCommand]
    private async Task Print()
        {
            try
            {
                var flyout = Application.Current?.Windows[0].Page?.Navigation.ModalStack[0] as FormFlyoutPage;
                if (flyout is { IsPresented: true })
                {
                    return;
                }
                // Read before SaveForm runs, so the export gets the saved state from before this
                // save, whatever the save changes.
                var isNew = !_viewModel.EditingFormInstance.HasBeenSaved;
                await FormEditWebView.SaveForm(async () =>
                {
                    // The PDF export runs only as the callback, after the form has been saved.
                    await _viewModel.SaveAndExportPdfAsync(EditingForm, isNew);
                });
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

    private static async Task<bool> CheckAndRequestMediaPermissionsAsync()
    {
        // Check Android version
        PermissionStatus status;
        // A major version of 13 or higher asks for Photos access, and a lower one asks for
        // StorageRead. For example, version 12 asks for StorageRead.
        if (DeviceInfo.Version.Major >= 13) // Android 13 and above
        {
            // Requested on the main thread. One further request follows if the first is not
            // granted.
            status = await MainThread.InvokeOnMainThreadAsync(Permissions.RequestAsync<Permissions.Photos>);
            if (status != PermissionStatus.Granted)
            {
                status = await MainThread.InvokeOnMainThreadAsync(Permissions.RequestAsync<Permissions.Photos>);
            }
        }
        else // Android 12 and below
        {
            status = await MainThread.InvokeOnMainThreadAsync(Permissions.RequestAsync<Permissions.StorageRead>);
            if (status != PermissionStatus.Granted)
            {
                status = await MainThread.InvokeOnMainThreadAsync(Permissions.RequestAsync<Permissions.StorageRead>);
            }
        }

        return status == PermissionStatus.Granted;
    }
    
    /// <summary>
    /// Loads the user's data into the form
    /// </summary>
    /// <param name="formInstance"></param>
    public void LoadFormValues(Models.GlobalDatabase.FormInstance formInstance)
    {
        // Only the web view is pointed at the given instance. Clearing HasLoadedValues makes the
        // load below apply it.
        FormEditWebView.EditingFormInstance = formInstance;
        FormEditWebView.HasLoadedValues = false;
        // Marks the view model's current instance as saved, so a later Save skips the name prompt.
        _viewModel.EditingFormInstance.HasBeenSaved = true;
        // This call is not awaited, so the method returns before the values finish loading.
        FormEditWebView?.LoadFormValues();
    }
    
    /// <summary>
    /// Runs the action on the main thread.
    /// </summary>
    /// <param name="action"></param>
    public static void InvokeOnUIThread(Action action)
    {
        // Queues the action and returns without waiting for it to run.
        MainThread.BeginInvokeOnMainThread(action);
    }
}
