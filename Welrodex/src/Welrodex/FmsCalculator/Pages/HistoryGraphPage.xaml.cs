/*
 * Page that shows a history chart: the constructor resolves its view model from the app's service
 * provider, sets the title and keeps the queue of cut records it was given, and each appearance
 * hands that queue to the view model's appearing command.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Welrodex.Exceptions;
using Welrodex.Pages.Templates;
using Welrodex.FmsCalculator.Components;
using Welrodex.FmsCalculator.Models;
using Welrodex.FmsCalculator.ViewModels;
using Welrodex.Models.Navigation;
using Telerik.Maui.Controls.Notifications.Badge;
namespace Welrodex.FmsCalculator.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HistoryGraphPage : BackgroundImageBase
{
    /// <summary>
    /// Holds the caller's queue itself, so the view model sees later changes to it.
    /// </summary>
    private Queue<FmsCutRecord> PendingCuts { get; }

    public HistoryGraphPage(Queue<FmsCutRecord> pendingCuts, NavigationParameter? parameters = null)
    {
        InitializeComponent();
        this.BindingContext = App.ServiceProvider.GetRequiredService<HistoryGraphPageViewModel>();
        // Uses the default title when either the parameter or its title is null.
        this.Title = parameters?.ContentPageTitle ?? "FMS History Chart";
        this.PendingCuts = pendingCuts;
    }

    protected override void OnAppearing()
    {
        
        // Runs nothing unless the binding context is the expected view model.
        if (this.BindingContext is not HistoryGraphPageViewModel viewModel)
            return;
        
        viewModel.AppearingCommand.Execute(PendingCuts);
        
    }
}
