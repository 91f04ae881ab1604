/*
 * Results page whose share button sends the text of the results view through the share service.
 * Any exception is logged and shown to the user as an alert. The title comes from the navigation
 * parameters, with "Results" as the fallback.
 */
using System;
using Welrodex.FmsCalculator.Components;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.Navigation;
using Welrodex.Pages.Templates;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Welrodex.FmsCalculator.Pages;

public partial class FmsResultsPage : BackgroundImageBase
{
    public FmsResultsPage(NavigationParameter parameters = null)
    {
        InitializeComponent();
        Title = parameters?.ContentPageTitle ?? "Results";
    }

    private void ShareButtonClicked(object sender, EventArgs e)
    {
        try
        {
            // The shared text is whatever ResultsView's ToString returns.
            var exportedString = ResultsView.ToString();
            
            var shareService = App.ServiceProvider.GetRequiredService<IShareService>();
            shareService.FmsResultsShareRequest(exportedString, "FMS Results");
        }
        catch (Exception ex)
        {
            // The logger and alert services are resolved only on failure, and only the exception
            // message is logged, without the stack trace.
            var logger = App.ServiceProvider.GetRequiredService<ILogger<FmsResultsPage>>();
            logger.LogError("Exception: {message}", ex.Message);
            var alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
            alertService.DisplayAlert("Error", "There was an error sharing your results", "OK");
            return;
        }
    }
}
