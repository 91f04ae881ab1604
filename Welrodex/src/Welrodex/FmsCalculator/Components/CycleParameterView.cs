/*
 * Lets the user choose a calculation cycle either directly or as a month and year, and keeps the
 * three selections in step. BuildChoices turns the allowed cycle range from app settings into
 * year, month and cycle lists, with the months depending on pay grade. It then calls ClearAsync,
 * which preselects the current or next listed month from today's date. MonthYearChanged,
 * CycleChanged, ClearAsync and CopyValueFrom share the _currentlyAdjusting flag, so an index set
 * by code does not make the other handler rewrite it in turn. A month and year pair with no cycle
 * raises an alert through the CycleIndex setter, and the month and year are then realigned with
 * the cycle still stored.
 */
namespace Welrodex.FmsCalculator.Components;

using Enums;
using Helpers;
using Interfaces.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Newtonsoft.Json;
using Services;
using Utilities;

public partial class CycleParameterView : ParameterView
{
    /// <summary>
    /// MonthIndex, YearIndex and CycleIndex are positions in Months, Years and Cycles, and -1 means
    /// nothing is selected.
    /// </summary>
    public static readonly BindableProperty MonthIndexProperty = BindableProperty.Create(nameof(MonthIndex),
                                                                                        typeof(Int32),
                                                                                        typeof(CycleParameterView),
                                                                                        defaultValue: 0,
                                                                                        defaultBindingMode: BindingMode.TwoWay);
    
    public static readonly BindableProperty YearIndexProperty = BindableProperty.Create(nameof(YearIndex),
                                                                                        typeof(Int32),
                                                                                        typeof(CycleParameterView),
                                                                                        defaultValue: 0,
                                                                                        defaultBindingMode: BindingMode.TwoWay);
    
    public static readonly BindableProperty CycleIndexProperty = BindableProperty.Create(nameof(CycleIndex),
                                                                                         typeof(Int32),
                                                                                         typeof(CycleParameterView),
                                                                                         defaultValue: 0,
                                                                                         defaultBindingMode: BindingMode.TwoWay);

    static readonly BindableProperty YearsProperty = BindableProperty.Create(nameof(Years),
                                                                               typeof(IList<String>),
                                                                               typeof(CycleParameterView),
                                                                               defaultValue: new List<String>(),
                                                                               defaultBindingMode: BindingMode.TwoWay);
    public static readonly BindableProperty MonthsProperty = BindableProperty.Create(nameof (Months),
                                                                                      typeof(IList<String>),
                                                                                      typeof(CycleParameterView),
                                                                                      defaultValue: new List<String>(),
                                                                                      defaultBindingMode: BindingMode.TwoWay);
    public static readonly BindableProperty CyclesProperty = BindableProperty.Create(nameof(Cycles),
                                                                                      typeof(IList<String>),
                                                                                      typeof(CycleParameterView),
                                                                                      defaultValue: new List<String>(),
                                                                                      defaultBindingMode: BindingMode.TwoWay);

    readonly IAlertService _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
    readonly IFmsAppSettings _fmsAppSettings = App.ServiceProvider.GetRequiredService<IFmsAppSettings>();
    readonly ILogger<CycleParameterView> _logger = App.ServiceProvider.GetRequiredService<ILogger<CycleParameterView>>();

    /// <summary>
    /// These names must parse as FmsMonth in BuildChoices, and ClearAsync hardcodes positions in
    /// these arrays, so reordering them changes which month it selects.
    /// </summary>
    readonly String[] _e7Months    = [ "Jan", "Feb" ];
    readonly String[] _nonE7Months = [ "Feb", "Mar", "Aug", "Sep" ];

    /// <summary>
    /// _currentlyAdjusting makes the change handlers ignore events caused by code setting indices.
    /// _cycleIndexAlertEnabled is set only inside MonthYearChanged, so only a month or year change
    /// handled there can trigger the alert.
    /// </summary>
    Boolean _currentlyAdjusting;
    Boolean _cycleIndexAlertEnabled;

    FmsPayGrade _currPayGrade = FmsPayGrade.E5;

    /// <summary>
    /// Raised with the selected cycle number on each CycleChanged call unless SuspendCycleChanged
    /// is set, even when code set the indices.
    /// </summary>
    public EventHandler<Int32>? OnCycleChange { get; set; }

    public CycleParameterView(String title, String description) : base(title, description)
    {
        InitializeComponent();

        _currentlyAdjusting = false;

        // This call is not awaited and runs on the main thread, so the lists are still empty right
        // after construction.
        MainThread.InvokeOnMainThreadAsync(async () => await BuildChoices(FmsPayGrade.E5));
    }

    protected override void OnParentChanged()
    {
        base.OnParentChanged();
        // Copies the base Enabled state onto the pickers and the reset button whenever the parent
        // changes.
        CyclePicker.IsEnabled  = Enabled;
        MonthPicker.IsEnabled  = Enabled;
        YearPicker.IsEnabled   = Enabled;
        ResetButton.IsEnabled = Enabled;
    }

    public async Task BuildChoices(FmsPayGrade payGrade)
    {
        _currPayGrade = payGrade;
        // ClearAsync reads _currPayGrade later, and the guard stays set until the end of
        // ClearAsync clears it.
        _currentlyAdjusting = true;

        if (_fmsAppSettings.AllowedCalculationCycleRange != null)
        {
            // Only cycles in this set are offered, and its smallest and largest entries give the
            // span of years to list.
            SortedSet<Int32> cycleList = ArrayUtility.GetArrayOfPages(_fmsAppSettings.AllowedCalculationCycleRange);

            CycleMonthYearConverter highCycleObj = new(cycleList.Max);
            CycleMonthYearConverter lowCycleObj  = new(cycleList.Min);

            // A sorted set of zero-padded strings drops duplicates and keeps numeric order for
            // cycles below 1000. SelectClosestCycle depends on that order when it reads the first
            // and last entries.
            SortedSet<String> cycleStrings = [];

            Years = [];
            YearPicker.Items.Clear();
            Months = new List<String>(payGrade == FmsPayGrade.E7 ? _e7Months : _nonE7Months);

            for (Int32 year = lowCycleObj.Year; year <= highCycleObj.Year; year++)
            {
                YearPicker.Items.Add(year.ToString());
                Years.Add(year.ToString());
            }

            // Each month is paired with each year, and a cycle is kept only if it is in the
            // allowed set, so some pairs in the year span have no cycle.
            foreach (String monthStr in Months)
            {
                if (Enum.TryParse(monthStr, out FmsMonth monthEnum))
                {
                    foreach (String yearStr in Years)
                    {
                        if (Int32.TryParse(yearStr, out Int32 year))
                        {
                            Int32 cycle = new CycleMonthYearConverter(monthEnum, year).Cycle;

                            if (cycleList.Contains(cycle))
                            {
                                cycleStrings.Add(ConvertCycleToString(cycle));
                            }
                        }
                    }
                }
            }

            Cycles = new List<String>(cycleStrings);
        }
        
        // Runs even when no range is configured, which resets the selection over whatever lists
        // are already there.
        await ClearAsync();
    }

    async void MonthYearChanged(Object sender, EventArgs eventArgs)
    {
        try
        {
            if (_currentlyAdjusting) return;
            _currentlyAdjusting = true;
            _cycleIndexAlertEnabled = true;

            // A cleared picker reports -1, and raising that index to 0 picks the first entry so a
            // cycle can still be computed. Only one of the two indices is raised per call.
            if (MonthIndex < 0) MonthIndex++;
            else if (YearIndex < 0) YearIndex++;

            String cycleString = ConvertCycleToString(new CycleMonthYearConverter(CurrentMonth, CurrentYear).Cycle);

            // If the pair has no cycle, IndexOf gives -1, and because the alert flag is set, the
            // CycleIndex setter shows the alert instead of storing the value.
            CycleIndex = Cycles.IndexOf(cycleString);

            // Yielding and a short delay let property-change events queued by the index updates
            // run while both flags are still set.
            await Task.Yield();
            await Task.Delay(1);

            _currentlyAdjusting = false;
            _cycleIndexAlertEnabled = false;
        }
        catch (Exception e)
        {
            // Both flags are cleared on failure so that later changes are not blocked.
            _currentlyAdjusting = false;
            _cycleIndexAlertEnabled = false;
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    public Boolean SuspendCycleChanged { get; set; } = false;

    public async void CycleChanged(Object sender, EventArgs args)
    {
        try
        {
            // While code is already adjusting, the indices are left alone, but OnCycleChange below
            // still fires.
            if (_currentlyAdjusting == false)
            {
                _currentlyAdjusting = true;

                if (CycleIndex < 0)
                {
                    MonthIndex = -1;
                    YearIndex = -1;
                }
                else
                {
                    // Month and year are looked up by name in the current lists. For example, a
                    // cycle whose month is Mar maps to position 1 of the non-E7 months.
                    CycleMonthYearConverter cycleObj = new(CurrentCycle);

                    MonthIndex = Months.IndexOf(cycleObj.FmsMonth.ToString());
                    YearIndex = Years.IndexOf(cycleObj.Year.ToString());
                }

                await Task.Yield();
                await Task.Delay(1);

                _currentlyAdjusting = false;
            }

            if (SuspendCycleChanged == false)
            {
                OnCycleChange?.Invoke(this, CurrentCycle);
            }
        }
        catch (Exception e)
        {
            // CurrentCycle throws when CycleString is empty, for example when Cycles has no
            // entries. The error is logged and the guard is cleared.
            _currentlyAdjusting = false;
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    static String ConvertCycleToString(Int32 cycle)
    {
        // Pads to three digits, so 7 gives "007" and 251 gives "251", which matches the strings
        // stored in Cycles.
        return cycle.ToString("000");
    }

    public Boolean AllowCopyValues { get; init; } = false;

    public override Double Calculate() => 0.0;
    public override Boolean IsValid => CycleIndex >= 0;
    public override String ToString() => $"{CycleString} - {CurrentMonth} {CurrentYear}";
    public override void SetMaxValue(){}

    public override void Validate()
    {
        if (CycleIndex < 0) throw new Exception();
    }

    public override void CopyValueFrom(ParameterView parameterView)
    {
        // Copies only from instances of exactly this type, and only into views created with
        // AllowCopyValues, such as those from MakeCopy.
        if (parameterView?.GetType() != typeof (CycleParameterView) || AllowCopyValues == false) return;

        MainThread.InvokeOnMainThreadAsync(async () =>
        {
            CycleParameterView other = (CycleParameterView)parameterView;

            _currentlyAdjusting = true;

            // The lists are assigned first and given time to settle, so the indices set afterwards
            // refer to the new entries. The guard keeps the handlers from rewriting the indices in
            // the meantime.
            Years  = other.Years;
            Months = other.Months;
            Cycles = other.Cycles;

            await Task.Yield();
            await Task.Delay(5);

            MonthIndex  = other.MonthIndex;
            YearIndex   = other.YearIndex;
            CycleIndex  = other.CycleIndex;

            await Task.Yield();
            await Task.Delay(5);

            _currentlyAdjusting = false;
        });
    }

    /// <summary>
    /// Steps the cycle number one at a time until it matches an entry in Cycles, then selects that
    /// entry. For E7 it moves up unless it is past the last entry, and for other grades it moves
    /// down unless it is below the first. With Cycles "240" and "242": E7 at 245 steps down to 242,
    /// E7 at 241 steps up to 242, non-E7 at 241 steps down to 240, and non-E7 at 238 steps up to
    /// 240.
    /// </summary>
    public void SelectClosestCycle(Int32 cycle, FmsPayGrade newPaygrade)
    {
        while (true)
        {
            Int32 index = Cycles.IndexOf(ConvertCycleToString(cycle));

            if (index >= 0)
            {
                CycleIndex = index;

                break;
            }

            if (newPaygrade == FmsPayGrade.E7)
            {
                if (Int32.TryParse(Cycles[^1], out Int32 maxCycle) && cycle > maxCycle)
                {
                    cycle--;
                }
                else
                {
                    cycle++;
                }
            }
            else
            {
                if (Int32.TryParse(Cycles[0], out Int32 minCycle) && cycle < minCycle)
                {
                    cycle++;
                }
                else
                {
                    cycle--;
                }
            }
        }
    }
    /// <summary>
    /// The copy allows CopyValueFrom, so its lists and selection can be taken from another cycle
    /// view.
    /// </summary>
    public override ParameterView MakeCopy() => CopyBaseImmutableProperties(new CycleParameterView(Title, Description) { AllowCopyValues = true });
    /// <summary>
    /// An out-of-range index gives an empty month, and CurrentYear likewise gives -1.
    /// </summary>
    public String CurrentMonth => MonthIndex < 0 || Months.Count <= MonthIndex ? String.Empty : Months[MonthIndex];
    public Int32 CurrentYear => YearIndex < 0 || Years.Count <= YearIndex ? -1 : Int32.Parse(Years[YearIndex]);
    /// <summary>
    /// An index at or below 0 reads the first entry, so -1 still shows the first cycle, and an
    /// index past the end gives an empty string.
    /// </summary>
    public String CycleString => Cycles.Count <= CycleIndex ? String.Empty : Cycles[CycleIndex <= 0 ? 0 : CycleIndex];
    public Int32 CurrentCycle => Int32.Parse(CycleString);
    public override void Clear()
    {
        // Dispatched without awaiting, so this returns before the selection has been reset.
        MainThread.InvokeOnMainThreadAsync(async () => await ClearAsync());
    }

    public async Task ClearAsync()
    {
        await Task.Yield();

        _currentlyAdjusting = true;

        DateTime currentTime = DateTime.Now;

        // If this year is not listed, IndexOf gives -1, and the roll-over cases below raise it to
        // 0, the first listed year.
        YearIndex = Years.IndexOf(currentTime.Year.ToString());

        if (_currPayGrade == FmsPayGrade.E7)
        {
            // E7 picks January in January and February in February. From March onward it picks
            // January of the next year.
            switch (currentTime.Month)
            {
                case 1:
                    MonthIndex = 0; // jan 
                    break;
                case 2:
                    MonthIndex = 1; // feb
                    break;
                default:
                    MonthIndex = 0; // jan
                    YearIndex++;
                    break;
            }
        }
        else
        {
            // Other grades pick the current or next listed month. Jan and Feb give Feb, Mar gives
            // Mar, Apr to Aug give Aug, Sep gives Sep, and Oct to Dec give Feb of the next year.
            // For example, in November with Years holding this year and next, YearIndex goes from
            // 0 to 1 and MonthIndex is 0, which is Feb next year.
            switch (currentTime.Month)
            {
                case 1 or 2:
                    MonthIndex = 0; // feb
                    break;

                case 3:
                    MonthIndex = 1; // mar
                    break;

                case 4 or 5 or 6 or 7 or 8:
                    MonthIndex = 2; // aug
                    break;

                case 9:
                    MonthIndex = 3; // sep
                    break;

                default:
                    MonthIndex = 0; // feb
                    YearIndex++;
                    break;
            }
        }

        await Task.Yield();

        String cycleString = ConvertCycleToString(new CycleMonthYearConverter(CurrentMonth, CurrentYear).Cycle);

        // If the pair is not a listed cycle, CycleIndex quietly becomes -1, because the alert flag
        // is clear here.
        CycleIndex = Cycles.IndexOf(cycleString);

        await Task.Yield();
        await Task.Delay(1);

        _currentlyAdjusting = false;
    }
    public Int32 MonthIndex
    {
        get => (Int32)GetValue(MonthIndexProperty);
        set => SetValue(MonthIndexProperty, value);
    }

    public Int32 YearIndex
    {
        get => (Int32)GetValue(YearIndexProperty);
        set => SetValue(YearIndexProperty, value);
    }

    public Int32 CycleIndex
    {
        get => (Int32)GetValue(CycleIndexProperty);
        set
        {
            // With the alert flag set, a negative value is not stored. The alert is shown on the
            // main thread, and after it closes CycleChanged runs, which realigns month and year
            // with the stored cycle once the guard is clear.
            if (value <= -1 && _cycleIndexAlertEnabled)
            {
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await _alertService.DisplayAlert("Cycle Not Available",
                                                     "The cycle period you selected is not currently available. Please select a different cycle period.",
                                                     "Ok");

                    CycleChanged(null!, null!);
                });
            }
            else
            {
                SetValue(CycleIndexProperty, value);
            }
        }
    }

    public IList<String> Years
    {
        get => (IList<String>)GetValue(YearsProperty);
        set => SetValue(YearsProperty, value);
    }

    public IList<String> Months
    {
        get => (IList<String>)GetValue(MonthsProperty);
        set => SetValue(MonthsProperty, value);
    }

    public IList<String> Cycles
    {
        get => (IList<String>)GetValue(CyclesProperty);
        set => SetValue(CyclesProperty, value);
    }
}
