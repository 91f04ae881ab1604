/*
 * Holds the ordered list of parameter views that make up one score calculation, with a paygrade
 * selector and a cycle selector always placed first. It sums the views' values into a total and a
 * maximum. Changing the paygrade or cycle starts an asynchronous reload through ParametersLoader.
 * The reload swaps in a new matched set, carries over the values of views whose Id matches,
 * re-binds the text getters and raises OnParametersReload. A foreach walks a copy of the current
 * array, so a reload during a loop does not change the sequence being walked.
 */
using System.Collections;
using Welrodex.FmsCalculator.Components;
using Welrodex.FmsCalculator.Enums;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Welrodex.FmsCalculator.Parameters;
public class FmsParameterGroup : IEnumerator<ParameterView>, IEnumerable<ParameterView>
{
    private readonly ILogger<FmsParameterGroup> _logger;
    /// <summary>
    /// Used only by the manual IEnumerator members MoveNext and Reset; foreach goes through
    /// GetEnumerator and never reads or moves it.
    /// </summary>
    private int _currIndex;

    /// <summary>
    /// Raised at the end of a reload that replaced the parameter array; not raised when the data
    /// file name is unchanged or when the reload throws.
    /// </summary>
    public EventHandler OnParametersReload { get; set; }
    /// <summary>
    /// Besides naming the data file, this value decides whether a reload changed anything: an equal
    /// file name ends ReloadParameters early. It falls back to an empty string when the match has
    /// no file name.
    /// </summary>
    public string DebugDataFileName { get; private set; }

    /// <summary>
    /// Stays Undefined until the first paygrade change, which makes that first change always
    /// rebuild the cycle choices.
    /// </summary>
    private FmsPayGrade _lastSelectedPaygrade = FmsPayGrade.Undefined;
    /// <summary>
    /// This label is never empty, so ResultsRow always builds a row and never returns null.
    /// </summary>
    private static string FactorLabel => "Final Multiple Score";
    public ParameterGroupMatch GroupMatch { get; private set; }

    public FmsParameterGroup(ParameterGroupMatch groupMatch)
    {
        _logger = App.ServiceProvider.GetRequiredService<ILogger<FmsParameterGroup>>();

        // CanToggle false keeps SelectAll from checking or unchecking this selector.
        PaygradeForm = new SegmentedParameterView("Prospective Paygrade", string.Empty,
            [new ChoiceValue(nameof(FmsPayGrade.E5), 0), new ChoiceValue(nameof(FmsPayGrade.E6), 0), new ChoiceValue(nameof(FmsPayGrade.E7), 0)]) { CanToggle = false };
        PaygradeForm.OnPaygradeChange += OnPaygradeChange;

        CycleForm = new CycleParameterView("Cycle", string.Empty) { CanToggle = false };
        CycleForm.OnCycleChange += OnCycleChange;

        GroupMatch = groupMatch;
        // Parameters ends up as the paygrade selector, then the cycle selector, then the matched
        // views in their own order.
        Parameters = InsertCycleAndPaygrade(groupMatch.ToArray());
        DebugDataFileName = groupMatch.DataFileName ?? string.Empty;
        SetValueGetters(groupMatch);
    }

    private async void OnPaygradeChange(object sender, FmsPayGrade paygrade)
    {
        try
        {
            // Cycle choices are rebuilt only on the first change or when moving to or from E7. For
            // example, E5 to E6 skips the rebuild, while E6 to E7 runs it.
            if (_lastSelectedPaygrade == FmsPayGrade.Undefined ||
                (_lastSelectedPaygrade == FmsPayGrade.E7 && paygrade != FmsPayGrade.E7) ||
                (_lastSelectedPaygrade != FmsPayGrade.E7 && paygrade == FmsPayGrade.E7))
            {
                // Suppressing cycle-change events keeps BuildChoices and SelectClosestCycle from
                // starting a second ReloadParameters alongside the one below.
                CycleForm.SuspendCycleChanged = true;

                // The old cycle is captured before the rebuild so that the nearest cycle in the
                // new list can be selected.
                var prevSelectedCycle = Cycle;
                await CycleForm.BuildChoices(paygrade);
                CycleForm.SelectClosestCycle(prevSelectedCycle, PayGrade);
                // The yield and the 1 ms delay give queued work from the rebuild a chance to run
                // before parameters are reloaded with the new cycle.
                await Task.Yield();
                await Task.Delay(1);
            }

            // ReloadParameters catches its own exceptions, so the suspend flag is cleared and the
            // paygrade recorded even when loading fails.
            await ReloadParameters();
            CycleForm.SuspendCycleChanged = false;
            _lastSelectedPaygrade = paygrade;
        }
        catch (Exception exception)
        {
            _logger.LogInformation("Exception: {message}",  exception.Message);
        }
    }
    /// <summary>
    /// In this async void handler, exceptions are caught here because none can reach the event's
    /// caller.
    /// </summary>
    private async void OnCycleChange(object sender, int eventArg)
    {
        try
        {
            await ReloadParameters();
        }
        catch (Exception exception)
        {
            _logger.LogInformation("Exception: {message}",  exception.Message);
        }
    }

    // Reloads parameters when either the paygrade or cycle has changed.
    private async Task ReloadParameters()
    {
        try
        {
            var loader = new ParametersLoader();
            // PayGrade and Cycle read the selectors, so the selectors must already hold the new
            // choices when this runs.
            var parameterMatch = await loader.GetMatchedParameters(PayGrade, Cycle);
            if (parameterMatch == null)
            {
                throw new NullReferenceException($"Unable to find matched parameters for {PayGrade}/{Cycle}");
            }
            
            // Rebuild parameters. It is the responsibility for this
            // method to assemble allowable rank/cycle options.
            parameterMatch.Rebuild();
            // GroupMatch is updated before the file-name check, so after the early return below it
            // refers to the new match while Parameters keeps the old views.
            GroupMatch = parameterMatch;

            // Break unnecessary update cycle.
            if (DebugDataFileName.Equals(GroupMatch.DataFileName))
            {
                _logger.LogInformation("Parameters already loaded. Returning.");
                return;
            }

            // The lookup below still enumerates the old Parameters array, because that array is
            // replaced only after the loop. Views with no matching Id keep their fresh defaults.
            var freshParameters = GroupMatch.ToArray();

            // Copy old values into new (only necessary for existing parameters).
            foreach (var paramView in freshParameters)
            {
                var oldParameter = this.FirstOrDefault(x => x != null && x.Id == paramView.Id);
                if (oldParameter == null) continue;
                paramView.CopyValueFrom(oldParameter);
            }

            Parameters = InsertCycleAndPaygrade(freshParameters);
            DebugDataFileName = GroupMatch.DataFileName ?? string.Empty;
            SetValueGetters(GroupMatch);
            OnParametersReload?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Exception: {message}",  exception.Message);
        }
    }

    // Performs the equivalent of binding a per-Id value dictionary to the various functions that access them.
    private void SetValueGetters(ParameterGroupMatch parameterMatch)
    {
        // A null match, or one with no getters, leaves the previous delegates in place.
        if (parameterMatch == null || parameterMatch.ValueGetters.Count <= 0) return;

        // Clearing the delegates first means any key missing from the new match leaves its
        // delegate null, and the matching property then returns null instead of a stale value.
        GetPma = null;
        GetPmaLabel = null;
        GetIa = null;
        GetSip = null;
        GetEducation = null;

        // Apply value getters to delegates.
        // Suppress ReSharper because GetXXX is not guaranteed to have been assigned.
        GetPma = parameterMatch.ValueGetters.TryGetValue("pma", out var pmaParameter)
            // ReSharper disable once PossibleNullReferenceException
            // ReSharper disable once ConditionalAccessQualifierIsNonNullableAccordingToAPIContract
            ? () => pmaParameter != null && pmaParameter.IsChecked && pmaParameter.IsVisible ? pmaParameter.ToString() : string.Empty
            : GetPma;

        // The label reads the same "pma" entry and removes the word Factor without trimming. For
        // example, "Rank Factor" becomes "Rank ".
        GetPmaLabel = parameterMatch.ValueGetters.TryGetValue("pma", out var pmaParameterLabel)
            // ReSharper disable once PossibleNullReferenceException
            // ReSharper disable once ConditionalAccessQualifierIsNonNullableAccordingToAPIContract
            ? () => pmaParameterLabel.FactorLabel.Replace("Factor", string.Empty)
            : GetPmaLabel;

        // Each value getter returns the view's text only while the view is both checked and
        // visible; otherwise it returns an empty string.
        GetIa = parameterMatch.ValueGetters.TryGetValue("individualAugmentee", out var iaParameter)
            // ReSharper disable once PossibleNullReferenceException
            // ReSharper disable once ConditionalAccessQualifierIsNonNullableAccordingToAPIContract
            ? () => iaParameter != null && iaParameter.IsChecked && iaParameter.IsVisible ? iaParameter.ToString() : string.Empty
            : GetIa;

        GetSip = parameterMatch.ValueGetters.TryGetValue("sip", out var sipParameter)
            // ReSharper disable once PossibleNullReferenceException
            // ReSharper disable once ConditionalAccessQualifierIsNonNullableAccordingToAPIContract
            ? () => sipParameter != null && sipParameter.IsChecked && sipParameter.IsVisible ? sipParameter.ToString() : string.Empty
            : GetSip;

        GetEducation = parameterMatch.ValueGetters.TryGetValue("education", out var educationParameter)
            // ReSharper disable once PossibleNullReferenceException
            // ReSharper disable once ConditionalAccessQualifierIsNonNullableAccordingToAPIContract
            ? () => educationParameter != null && educationParameter.IsChecked && educationParameter.IsVisible ? educationParameter.ToString() : string.Empty
            : GetEducation;
    }

    /// <summary>
    /// Inserting the cycle selector and then the paygrade selector at index 0 leaves the paygrade
    /// selector first and the cycle selector second.
    /// </summary>
    private ParameterView[] InsertCycleAndPaygrade(ParameterView[] parameters)
    {
        var parameterList = new List<ParameterView>(parameters);
        parameterList.Insert(0, CycleForm);
        parameterList.Insert(0, PaygradeForm);
        return parameterList.ToArray();
    }

    private SegmentedParameterView PaygradeForm { get; }
    private CycleParameterView CycleForm { get; }

    private Func<string>? GetPma { get; set; }
    private Func<string>? GetPmaLabel { get; set; }
    private Func<string>? GetIa { get; set; }
    private Func<string>? GetSip { get; set; }
    private Func<string>? GetEducation { get; set; }

    #region Accessors
    /// <summary>
    /// Shows the score over the maximum with two decimals; for example, 12.5 and 40 give
    /// "12.50/40.00".
    /// </summary>
    public ResultsRow ResultsRow => !string.IsNullOrEmpty(FactorLabel)
        ? new ResultsRow
        {
            Title = (FactorLabel.ToUpper()),
            Value =
                $"{ComputeFms():0.00}/{GetMaxCalculationValue():0.00}",
            FontAttributes = FontAttributes.Bold
        }
        : null;

    public double GetMaxCalculationValue()
    {
        // Counts every visible view, checked or not, including both selectors; null entries add
        // zero through the pattern match.
        return this.Sum(x => x is {IsVisible: true} ? x.GetMaxCalculationValue() : 0);
    }
    public double ComputeFms()
    {
        // Only views that are both visible and checked contribute to the total.
        return this.Sum(x => x is { IsVisible: true, IsChecked: true } ? x.Calculate() : 0);
    }
    public void Wipe()
    {
        foreach (var parameter in this)
            parameter?.Clear();
    }
    /// <summary>
    /// Views with CanToggle false, including both selectors, are skipped.
    /// </summary>
    public void SelectAll(bool selected)
    {
        foreach (var parameter in this.Where(x => x is { CanToggle: true }))
        {
            if (parameter != null) parameter.IsChecked = selected;
        }
    }
    public void SetMaxValues()
    {
        // Every toggleable view is checked first, so the maximum values set below are counted by
        // ComputeFms.
        SelectAll(true);

        foreach (var parameter in this)
        {
            parameter?.SetMaxValue();
        }
    }

    public FmsPayGrade PayGrade => PaygradeForm.PayGrade;
    /// <summary>
    /// Falls back to Jan when the cycle selector's month text does not parse as an FmsMonth.
    /// </summary>
    public FmsMonth Month => Enum.TryParse(CycleForm.CurrentMonth, out FmsMonth fmsMonth)
        ? fmsMonth
        : FmsMonth.Jan;

    public int Cycle => CycleForm.CurrentCycle;
    public string CycleString => CycleForm.ToString();
    // ReSharper disable ConditionalAccessQualifierIsNonNullableAccordingToAPIContract
    public string? Pma => GetPma?.Invoke();
    public string? PmaLabel => GetPmaLabel?.Invoke();
    public string? Ia => GetIa?.Invoke();
    public string Sip => GetSip?.Invoke();
    public string Education => GetEducation?.Invoke();
    // ReSharper restore ConditionalAccessQualifierIsNonNullableAccordingToAPIContract

    #endregion

    #region IEnumerable Implementation

    private ParameterView[] Parameters { get; set; }

    public int Count => Parameters.Length;

    private bool HasNext()
    {
        return _currIndex + 1 < Parameters.Length;
    }

    /// <summary>
    /// An out-of-range index returns the first element instead of throwing; an empty array still
    /// throws.
    /// </summary>
    private ParameterView this[int index] => Parameters[index < 0 || index >= Parameters.Length ? 0 : index];

    /// <summary>
    /// The index is incremented before it is read, so after Reset sets Current to element 0, the
    /// first call moves to element 1. It returns false once the last element is Current.
    /// </summary>
    public bool MoveNext()
    {
        if (!HasNext()) return false;
        Current = Parameters[++_currIndex];
        return true;
    }

    public void Reset()
    {
        _currIndex = 0;
        // Throws InvalidOperationException when there are no parameters.
        var current = Count > 0 ? this[0] : null;
        if (current == null) throw new InvalidOperationException();
        Current = current;
    }

    public void Dispose()
    {
    }

    public ParameterView? Current { get; private set; }

    object IEnumerator.Current => Current ?? throw new InvalidOperationException();

    public IEnumerator<ParameterView> GetEnumerator()
    {
        // Copying the array into a new list keeps a foreach unaffected when a reload replaces
        // Parameters.
        return new List<ParameterView>(Parameters).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion
}
