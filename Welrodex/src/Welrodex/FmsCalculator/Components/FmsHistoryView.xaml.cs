/*
 * Lets the user pick a branch class and an exam rate, shows the stored cut records that match them
 * beside the calculated FMS, and opens a history chart for those records. UpdateValues fills the
 * branch picker according to the working cycle. A branch change rebuilds the exam-rate suggestions
 * and the label text. An exam-rate change refreshes the label, and the chart button gathers the
 * matches and navigates. All of these apply one filter to the database records: branch class,
 * paygrade, the group match for the working cycle and, except for suggestions, exam-rate text
 * equal to the record's GroupString.
 */
using System.Collections.ObjectModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Welrodex.Constants;
using Welrodex.FmsCalculator.Models;
using Welrodex.FmsCalculator.Services;
using Welrodex.Interfaces.Generic;
using Welrodex.Navigation;

namespace Welrodex.FmsCalculator.Components;

public partial class FmsHistoryView
{
    /*
     * Variables
     */
    private static Parameters.FmsParameterGroup WorkingParameters => Constants.ActiveParameterGroup.Parameters;
    /// <summary>
    /// Indexes Items with SelectedIndex, so it needs a selection; the chart and branch handlers
    /// check for one before reading it.
    /// </summary>
    private string CurrentBranchClass => BranchClassPicker.Items[BranchClassPicker.SelectedIndex];
    /// <summary>
    /// Formats the computed FMS to two decimals, so 123.456 becomes "123.46".
    /// </summary>
    private static string CurrentFms => $"{WorkingParameters.ComputeFms():0.00}";

    /// <summary>
    /// Services are resolved from the app's provider when the view is constructed.
    /// </summary>
    private readonly IAlertService _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
    private readonly IFmsCutsDatabase _fmsCutsDatabase = App.ServiceProvider.GetRequiredService<IFmsCutsDatabase>();
    private readonly ILogger<FmsHistoryView> _logger = App.ServiceProvider.GetRequiredService<ILogger<FmsHistoryView>>();
    private readonly INavigationService _navigationService = App.ServiceProvider.GetRequiredService<INavigationService>();
    private readonly IShareService _shareService = App.ServiceProvider.GetRequiredService<IShareService>();

    /*
     * Accessors
     */
    private SortedSet<string> Suggestions { get; } = new();
    /// <summary>
    /// Bound as the exam-rate box's ItemsSource in OnBranchPickerChanged.
    /// </summary>
    public ObservableCollection<string> AvailableSuggestions { get; set; } = new();

    /*
     * Methods
     */
    public FmsHistoryView()
    {
        InitializeComponent();

        // Runs after InitializeComponent because it reads and fills the branch picker.
        UpdateValues();
    }

    private void NavadminButtonClicked(object? sender, EventArgs eventArgs)
    {
        _shareService.LaunchBrowser("https://www.mynavyhr.navy.mil/References/Messages/NAVADMINS/Pages/default.aspx");
    }

    /// <summary>
    /// Clears the label and repopulates the branch picker from the working cycle.
    /// </summary>
    private void UpdateValues()
    {
        DatabaseText = string.Empty;

        // Stops here when the picker has not been created, leaving only the cleared label.
        if (BranchClassPicker == null)
        {
            return;
        }

        // Clears the selection before the items, so no index is left pointing at a removed entry.
        BranchClassPicker.SelectedIndex = -1;
        BranchClassPicker.Items.Clear();

        // Cycles below the threshold offer only Reserve, preselected at index 0 and locked.
        if (WorkingParameters.Cycle < Helpers.CycleMonthYearConverter.ReserveCycleThreshold)
        {
            BranchClassPicker.Items.Add("Reserve");
            BranchClassPicker.SelectedIndex = BranchClassPicker.Items.IndexOf("Reserve");
            BranchClassPicker.IsEnabled = false;
            return;
        }

        BranchClassPicker.Items.Add("Active Duty");
        BranchClassPicker.Items.Add("Full-Time Support");
        // Later cycles leave the choice between the two options to the user.
        BranchClassPicker.IsEnabled = true;
    }

    private async void ViewChartButtonClicked(object? sender, EventArgs e)
    {
        try
        {
            // Without a selection, CurrentBranchClass would index Items with -1.
            if (BranchClassPicker.SelectedIndex < 0)
            {
                await _alertService.DisplayAlert("Error", "Please select a branch class and try again.", "OK");

                return;
            }

            // The queue keeps matches in database order for the chart page.
            var records = new Queue<FmsCutRecord>();
            foreach (var record in _fmsCutsDatabase.AllRecords.Where(record => ExamRateForm.Text.Equals(record.GroupString()) && record.BranchClass.Equals(CurrentBranchClass) && record.Paygrade == WorkingParameters.PayGrade && WorkingParameters.GroupMatch.IsMatch(record, WorkingParameters.Cycle)))
            {
                records.Enqueue(record);
            }

            // Indicator to user of success or failure in finding relevant candidates.
            if (records.Count == 0)
            {
                await _alertService.DisplayAlert("Error", "Please type in and/or select a valid exam rate and try again.", "OK");

                return;
            }

            // Navigation failures get their own alert, while the outer catch only logs.
            try
            {
                _navigationService.HistoryGraphPageNavigationHandler(records, null);
            }
            catch (Exception ex)
            {
                // Debug builds show the inner exception text. Otherwise, and when there is no
                // inner exception, a generic message is used.
                var innerExceptionMessage = BuildConditions.DebugBuild ? ex.InnerException?.ToString() : "There was an error generating the requested chart; please contact support.";

                await _alertService.DisplayAlert("Error", innerExceptionMessage ?? "There was an error generating the requested chart; please contact support.", "Okay");
            }
        }
        catch (Exception ex)
        {
            // Catching here keeps an exception from escaping this async void handler, where it
            // would be rethrown on the UI context.
            _logger.LogInformation("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// Write-only; it passes straight through to the label.
    /// </summary>
    public string? DatabaseText
    {
        set => DataLabel.Text = value;
    }

    private async void OnBranchPickerChanged(object? sender, EventArgs e)
    {
        try
        {
            // Both lists are cleared first, so a new branch choice never shows stale suggestions.
            Suggestions.Clear();
            AvailableSuggestions.Clear();

            if (BranchClassPicker.SelectedIndex < 0)
            {
                return;
            }

            // Make sure the database has data loaded.
            if (_fmsCutsDatabase.AllRecords.Count <= 0 || _fmsCutsDatabase.Records.Count <= 0)
            {
                await _fmsCutsDatabase.RefreshCutsFromCache();
            }

            // The sorted set drops duplicate group strings, so each exam rate is suggested once.
            foreach (var record in _fmsCutsDatabase.AllRecords.Where(x => x.BranchClass.Equals(CurrentBranchClass) && x.Paygrade == WorkingParameters.PayGrade && WorkingParameters.GroupMatch.IsMatch(x, WorkingParameters.Cycle)))
            {
                Suggestions.Add(record.GroupString());
            }

            foreach (var suggestion in Suggestions)
            {
                AvailableSuggestions.Add(suggestion);
            }

            ExamRateForm.ItemsSource = AvailableSuggestions;

            if (CurrentBranchClass.Equals("Canvasser Recruiter"))
            {
                ExamRateForm.Text = "Canvasser Recruiter";

                return;
            }

            var calcString = $"Calculated FMS: {CurrentFms}\n";
            var cutString = string.Empty;
            DatabaseText = $"Calculated FMS: {CurrentFms}\n";
            var count = 0;

            foreach (var record in _fmsCutsDatabase.AllRecords.Where(record => ExamRateForm.Text.Equals(record.GroupString()) && record.BranchClass.Equals(CurrentBranchClass) && record.Paygrade == WorkingParameters.PayGrade && WorkingParameters.GroupMatch.IsMatch(record, WorkingParameters.Cycle)))
            {
                count++;
                cutString += $"{record}\n";
            }

            // Empty when nothing matches; otherwise the FMS line plus one line per record, with
            // Trim removing the trailing newline.
            DatabaseText = string.IsNullOrEmpty(cutString)
                ? string.Empty
                : (calcString + cutString).Trim();

            // Clears exam-rate text that matches no record for the new branch class.
            if (count == 0)
            {
                ExamRateForm.Text = string.Empty;
            }
        }
        catch (Exception ex)
        {
            _logger.LogInformation("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// Applies the same filter as the chart button and rebuilds the label from the current text.
    /// </summary>
    private void ExamRateForm_OnSelectionChanged(object? sender, Telerik.Maui.Controls.ComboBoxSelectionChangedEventArgs eventArgs)
    {
        var calcString = $"Calculated FMS: {CurrentFms}\n";

        var cutString = _fmsCutsDatabase.AllRecords.Where(record => ExamRateForm.Text.Equals(record.GroupString()) && record.BranchClass.Equals(CurrentBranchClass) && record.Paygrade == WorkingParameters.PayGrade && WorkingParameters.GroupMatch.IsMatch(record, WorkingParameters.Cycle)).Aggregate(string.Empty, (current, record) => current + $"{record}\n");

        DatabaseText = string.IsNullOrWhiteSpace(cutString)
            ? string.Empty
            : (calcString + cutString).Trim();
    }

    private void ExamRateForm_OnFocused(object? sender, FocusEventArgs e)
    {
        if (BranchClassPicker.SelectedIndex >= 0)
        {
            return;
        }

        // The alert task is discarded rather than awaited, so focus is removed right away and no
        // typing happens before a branch is chosen.
        _ = _alertService.DisplayAlert("Error", "You must select a branch class before typing in your exam rate and group.", "OK");
        ExamRateForm.Unfocus();
    }
}
