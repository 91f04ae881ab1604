/*
 * Shows an HTML tutorial in a web view, with a parameter control added below it once the view has
 * loaded. On iOS builds, it also rewrites the tutorial's HTML file so its stylesheets are
 * embedded, then reloads the page from disk. The constructor resolves the services, shows the busy
 * indicator and sets the initial source. The load handler attaches the parameter view and clears
 * the indicator.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.FmsCalculator.Components;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.Navigation;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Maui.Controls;
using Microsoft.Maui.Controls;

namespace Welrodex.FmsCalculator.Pages;

public partial class FmsParameterTutorialPage : ContentPage
{
    private readonly IFileAccessService _fileAccessService;
    private readonly IWebViewHtmlService _webViewHtmlService;

    private ParameterView TargetParameterView { get; }

    public FmsParameterTutorialPage(ParameterView parameterView, string source,
        NavigationParameter parameters = null)
    {
        _fileAccessService = App.ServiceProvider.GetRequiredService<IFileAccessService>();
        _webViewHtmlService = App.ServiceProvider.GetRequiredService<IWebViewHtmlService>();
        InitializeComponent();
        BindingContext = this;
        ActivityIndicator.IsBusy = true;
        Title = parameters?.ContentPageTitle ?? parameterView.Title;
        TargetParameterView = parameterView;
        ContentWebView.Source = source;
        if (BuildConditions.IosBuild)
        {
            // The command is generated from FlattenAssets and is started without being awaited, so
            // the initial source loads first and may be replaced when the rewrite finishes.
            FlattenAssetsCommand.Execute(source);
        }
    }

    private void ContentWebView_OnLoaded(object sender, System.EventArgs e)
    {
        // The parameter view is added only after the web view has loaded, and the indicator stays
        // busy until then.
        ParameterHolder.Children.Add(TargetParameterView);
        ActivityIndicator.IsBusy = false;
    }
    
    [RelayCommand]
    private async Task FlattenAssets(string source)
    {
        var fullPath = _fileAccessService.CombinePaths(_fileAccessService.GetCurrentConfigAssetsLocation(), source);
        var htmlFolderPath = _fileAccessService.GetDirectoryNameFromRoot(fullPath);
        
        // If the file is missing, the web view keeps the relative source set in the constructor.
        if (_fileAccessService.FileExists(fullPath) is false)
        {
            return;
        }
        
        var htmlContent = await _fileAccessService.ReadAllTextAsync(fullPath);
        // The file is rewritten only on iOS and only when the HTML mentions "../css", compared
        // without regard to case.
        if (BuildConditions.IosBuild is false || htmlContent.Contains("../css", StringComparison.OrdinalIgnoreCase) is false)
        {
            return;
        }
        htmlContent = await _webViewHtmlService.FlattenAssetsIntoHtmlAsync(htmlContent, htmlFolderPath);
        // Overwrites the asset on disk, so later visits read the flattened HTML.
        await _fileAccessService.WriteAllTextAsync(fullPath, htmlContent);
        
        ContentWebView.Source = null;
        ContentWebView.Source = $"file://{fullPath}";
    }
}
