using Welrodex.Constants;
using Welrodex.Exceptions;
using Welrodex.FmsCalculator.Constants;
using Welrodex.FmsCalculator.Enums;
using Welrodex.FmsCalculator.Parameters;
using Welrodex.FmsCalculator.Services;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Microsoft.Extensions.Logging;

namespace Welrodex.FmsCalculator.Components;

/// <summary>
/// The top-level view that generates a summary of the FMS calculation that will be used for the PieChartPage
/// </summary>
public partial class ResultsView : ContentView
{
    #region Binding Properties
    /// <summary>
    /// Bindable property for <see cref="E7NotSet"/>
    /// </summary>
    public static readonly BindableProperty E7NotSetProperty = BindableProperty.Create(nameof(E7NotSet), typeof(bool), typeof(ResultsView), false, BindingMode.OneWay);

    /// <summary>
    /// Determines if E7 isn't selected paygrade. This is used to determine if the PMA and SIP
    /// input options are visible on the view
    /// <br/><br/>
    /// Default is <see langword="false"/>
    /// </summary>
    public bool E7NotSet
    {
        get { return (bool)GetValue(E7NotSetProperty); }
        set { SetValue(E7NotSetProperty, value); }
    }
    #endregion

    #region Static Properties
    /// <summary>
    /// The currently active FMS parameter group.<br/>
    /// This is just a simple wrapper over <see cref="ActiveParameterGroup.Parameters"/> in order to reduce the code clutter
    /// </summary>
    private static FmsParameterGroup Parameters => ActiveParameterGroup.Parameters;
    #endregion

    #region Dependency-Injected Services
    /// <summary>
    /// The cross-platform notification class for the current host operating system
    /// </summary>
    private readonly IAlertService _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();

    /// <summary>
    /// The platform dependent file access service for the current operating system
    /// </summary>
    private readonly IFileAccessService _fileAccessService = App.ServiceProvider.GetRequiredService<IFileAccessService>();

    /// <summary>
    /// Service that provides globally variable settings that can be dynamically passed around at runtime to any Page that requests it
    /// </summary>
    private readonly IFmsAppSettings _fmsAppSettings = App.ServiceProvider.GetRequiredService<IFmsAppSettings>();

    /// <summary>
    /// The common logging utility class
    /// </summary>
    private readonly ILogger<ResultsView> _logger = App.ServiceProvider.GetRequiredService<ILogger<ResultsView>>();

    /// <summary>
    /// The common navigation interface service for moving between multiple platforms
    /// </summary>
    private readonly INavigationService _navigationService = App.ServiceProvider.GetRequiredService<INavigationService>();
    #endregion

    #region Constructors
    /// <summary>
    /// Default constructor that builds the content page
    /// </summary>
    public ResultsView()
    {
        // Initialize any components contained withing the XAML (if present)
        InitializeComponent();
        BindingContext = this; // Used for Component binding variables

        // Build the result rows from the active parameters
        BuildRows();
    }
    #endregion

    #region Private Control and Component Events
    /// <summary>
    /// Builds the rows in the results that are used to display the FMS results
    /// </summary>
    private void BuildRows()
    {
        FactorRowsContainer.Children.Clear();
        FmsRowContainer.Children.Clear();

        if (Parameters.PayGrade == FmsPayGrade.NotSet)
            throw new IndexOutOfRangeException("Paygrade must not be blank.");

        if (Parameters.Cycle < 0)
            throw new IndexOutOfRangeException("Cycle must not be blank.");

        E7NotSet = Parameters.PayGrade != FmsPayGrade.E7;

        ProspectivePaygradeRow.Value = Parameters.PayGrade.ToString();
        CycleRow.Value = Parameters.CycleString;
        PerformanceMarkAverageRow.Title = Parameters.PmaLabel ?? string.Empty;
        foreach (ParameterView parameterView in Parameters.Where(x => x is not null && x.ResultsRow is not null && x.IsVisible && x.IsChecked == true))
        {
            FactorRowsContainer.Children.Add(parameterView.ResultsRow);
            if (parameterView.ResultsRow is not null)
            {
                if (parameterView.ResultsRow.Title.Contains("Performance Mark Average"))
                    PerformanceMarkAverageRow.Value = parameterView.ToString() ?? Parameters.Pma ?? string.Empty;

                if (parameterView.ResultsRow.Title.Contains("Individual Augmentee"))
                    IndividualAugmenteeRow.Value = parameterView.ToString() ?? Parameters.Ia ?? string.Empty;

                if (parameterView.ResultsRow.Title.Contains("Service in Paygrade"))
                    ServiceInPaygradeRow.Value = parameterView.ToString() ?? Parameters.Sip ?? string.Empty;

                if (parameterView.ResultsRow.Title.Contains("Education"))
                    EducationRow.Value = parameterView.ToString() ?? Parameters.Education ?? string.Empty;
            }
        }

        PerformanceMarkAverageRow.IsVisible = !string.IsNullOrWhiteSpace(PerformanceMarkAverageRow.Value);
        IndividualAugmenteeRow.IsVisible = !string.IsNullOrWhiteSpace(IndividualAugmenteeRow.Value);
        ServiceInPaygradeRow.IsVisible = !string.IsNullOrWhiteSpace(ServiceInPaygradeRow.Value);
        EducationRow.IsVisible = !string.IsNullOrWhiteSpace(EducationRow.Value);

        FmsRowContainer.Children.Add(Parameters.ResultsRow);
    }

    /// <summary>
    /// Event handler for when the View Breakdown button has been clicked
    /// </summary>
    /// <param name="sender">The object that sent this event</param>
    /// <param name="e">Event Arguments</param>
    private void BreakdownButtonClicked(object? sender, EventArgs e)
    {
        _navigationService.PieChartPageNavigationHandler(null);
    }

    /// <summary>
    /// Event handler for when the View FMS Formulas button has been clicked
    /// </summary>
    /// <param name="sender">The object that sent this event</param>
    /// <param name="e">Event Arguments</param>
    private async void FmsFormulasButtonClicked(object? sender, EventArgs e)
    {
        try
        {
            // Load bundled offline HTML file (if applicable)
            string formulasPageFullAssetLocation = _fileAccessService.CombinePaths(
                _fileAccessService.CurrentConfigAssetsLocation,
                _fmsAppSettings.FormulasUsedPageLocation?.TrimStart('/') ?? "html/formulasUsed.html"
                );

            if (!_fileAccessService.FileExists(formulasPageFullAssetLocation))
            {
                // Page doesn't exist that is requested
                await _alertService.DisplayAlert(
                    "Error",
                    BuildConditions.DebugBuild ? $"The FMS Formulas page at {_fmsAppSettings.FormulasUsedPageLocation} does not exist. Please check the resources and try again" : "The FMS Formulas page could not be found. Please contact support.",
                    "OK");
                return;
            }

            _navigationService.GenericInterfacePageNavigationHandler(
                _fmsAppSettings.FormulasUsedPageLocation?.TrimStart('/') ?? "html/formulasUsed.html",
                new NavigationParameter() { ContentPageTitle = "FMS Formulas" },
                false);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }
    #endregion

    #region Overrides
    public override string ToString()
    {
        string strResult = string.Empty;

        if (ProspectivePaygradeRow.IsVisible)
            strResult += $"{ProspectivePaygradeRow.Title}: {ProspectivePaygradeRow.Value}\n";

        if (CycleRow.IsVisible)
            strResult += $"{CycleRow.Title}: {CycleRow.Value}\n";

        if (PerformanceMarkAverageRow.IsVisible)
            strResult += $"{PerformanceMarkAverageRow.Title}: {PerformanceMarkAverageRow.Value}\n";

        if (IndividualAugmenteeRow.IsVisible)
            strResult += $"{IndividualAugmenteeRow.Title}: {IndividualAugmenteeRow.Value}\n";

        if (ServiceInPaygradeRow.IsVisible)
            strResult += $"{ServiceInPaygradeRow.Title}: {ServiceInPaygradeRow.Value}\n";

        if (EducationRow.IsVisible)
            strResult += $"{EducationRow.Title}: {EducationRow.Value}\n";

        List<ParameterView> selectedSubFactors = [.. Parameters.Where(x => x.ResultsRow is { IsVisible: true, Checked: true })];
        if (selectedSubFactors.Count > 0)
        {
            strResult += selectedSubFactors.Count == 1 ? "\nFMS Factor:\n" : "\nFMS Factors:\n";
            strResult = selectedSubFactors.Aggregate(strResult, (current, parameter) => $"{current}{parameter.ResultsRow}\n");
            strResult += Parameters.ResultsRow?.Title + ": " + Parameters.ResultsRow?.Value;
        }

        return strResult;
    }
    #endregion
}
