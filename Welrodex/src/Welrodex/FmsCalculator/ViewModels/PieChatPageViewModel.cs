/*
 * Builds the FMS breakdown shown as a pie chart. Each time the page appears, Appearing writes a
 * summary of pay grade, cycle and score, then rebuilds the chart and legend rows from the visible,
 * checked parameters of the active parameter group. ReturnButtonClicked looks up help content
 * through the command and content services and passes it to the navigation service.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.FmsCalculator.Components;
using Welrodex.FmsCalculator.Constants;
using Welrodex.FmsCalculator.Parameters;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Navigation;
using Welrodex.ViewModels;
using OxyPlot;
using OxyPlot.Series;

namespace Welrodex.FmsCalculator.ViewModels;

public sealed partial class PieChatPageViewModel : ViewModelBase
{
    /// <summary>
    /// These injected services are used only by ReturnButtonClicked to find and open help content.
    /// </summary>
    private readonly ICommandService _commandService;
    private readonly IContentService _contentService;
    private readonly INavigationService _navigationService;

    [ObservableProperty]
    private PlotModel _plotModel;
    
    [ObservableProperty]
    private string _detailsText;
    
    [ObservableProperty]
    private StackLayout _legendsContainer;


    public PieChatPageViewModel(ICommandService commandService, IContentService contentService, INavigationService navigationService)
    {
        _commandService = commandService;
        _contentService = contentService;
        _navigationService = navigationService;
    }

    private static FmsParameterGroup Parameters => ActiveParameterGroup.Parameters;

    [RelayCommand]
    private void Appearing()
    {
        // Cleared first so rows from an earlier visit are not duplicated; if no container has been
        // assigned, only the chart and text are rebuilt.
        LegendsContainer?.Children.Clear();

        // The score is shown against the group's maximum, both to two decimals; for example, 187.5
        // out of 250 reads 187.50/250.00.
        DetailsText = $"Paygrade: {Parameters.PayGrade}\n" +
                      $"Cycle: {Parameters.CycleString}\n" +
                      $"Final Multiple Score: {Parameters.ComputeFms():0.00}/{Parameters.GetMaxCalculationValue():0.00}";

        // Null label formats suppress text on the slices; the legend rows added below carry the
        // labels instead.
        var pieSeries = new PieSeries
        {
            TextColor = OxyColors.White,
            FontSize = 12.0f,
            InsideLabelFormat = null,
            OutsideLabelFormat = null,
        };

        foreach (ParameterView parameter in Parameters.Where(p => p is { IsVisible: true, IsChecked: true }))
        {
            PieSlice? slice = parameter.PieSlice;
            // Slices that are missing or have a zero or negative value are skipped together with
            // their legend row, so the chart and the legend list the same parameters.
            if (slice is null || slice.Value <= 0.0)
            {
                continue;
            }

            pieSeries.Slices.Add(slice);
            LegendsContainer?.Children.Add(parameter.LegendRow);
        }

        // A new PlotModel is assigned instead of editing the old one, so the property change
        // notification makes the view pick up the new chart.
        var plotModel = new PlotModel { Background = OxyColors.Transparent };
        plotModel.Series.Add(pieSeries);
        PlotModel = plotModel;
    }
    
    [RelayCommand]
    private async Task ReturnButtonClicked()
    {
        // If no command is registered for the LoadHelpPage action the button does nothing; if the
        // command exists but has no content, InvalidOperationException is thrown.
        var htmlHelpCommand = await _commandService.GetCommandByCommandActionAsync(Protocol.AppProtocol + "LoadHelpPage");
        if (htmlHelpCommand is null)
        {
            return;
        }
        
        var htmlHelpContent = await _contentService.GetContentByTargetIdAsync(htmlHelpCommand.CommandId)
                              ?? throw new InvalidOperationException();
        
        await _navigationService.ContentTypeNavigationHandler(htmlHelpContent, null);
    }
}
