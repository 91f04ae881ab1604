/*
 * Lets the user pick a duration as a year index (0–30) and a month index (0–11), held in bindable
 * properties next to bindable lists of option labels. The constructor fills both label lists and
 * zeroes the indices before the XAML components are initialized. Calculate and
 * GetMaxCalculationValue pass the indices to the inherited OnCalculate, and a non-negative Maximum
 * caps or replaces the result. Picker changes are re-raised through the base OnValueChanged event.
 */
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls.Xaml;


namespace Welrodex.FmsCalculator.Components;

public partial class TimeParameterView : ParameterView
{
    // Class field(s).
    private const int NumberOfMonths = 12;
    /// <summary>
    /// 31 entries give year options 0 through 30; MaxYear derives from this count.
    /// </summary>
    private const int NumberOfYears  = 31;

    /// <summary>
    /// -1 or lower means no cap; any value above -1 caps Calculate and becomes the maximum
    /// directly.
    /// </summary>
    public int Maximum { get; init; } = -1;

    // Constructor(s).
    public TimeParameterView(string title, string description) : base(title, description)
    {
        // Fills the option lists and clears the selection before the XAML components are
        // initialized.
        BuildPickerOptions();
        InitializeComponent();
    }

    // Method(s) / Function(s).
    protected override void OnParentChanged()
    {
        base.OnParentChanged();
        // Each time the parent changes, all three controls copy the current Enabled state.
        YearPicker.IsEnabled  = Enabled;
        MonthPicker.IsEnabled = Enabled;
        ResetButton.IsEnabled = Enabled;
    }

    private void BuildPickerOptions()
    {
        var yearOptions    = new ObservableCollection<string>();
        var monthOptions   = new ObservableCollection<string>();

        for (var i = 0; i < NumberOfYears; i++)
        {
            // i = 0 gives "0 yrs", i = 1 gives "1 yr" and i = 2 gives "2 yrs"; the label's
            // position equals its number.
            yearOptions.Add($"{i} yr{(i == 1 ? string.Empty : "s")}");
        }

        for (var i = 0; i < NumberOfMonths; i++)
        {
            monthOptions.Add($"{i} mo{(i == 1 ? string.Empty : "s")}");
        }

        YearOptions    = yearOptions;
        MonthOptions   = monthOptions;

        Clear();
    }

    public override double GetMaxCalculationValue()
    {
        // With no cap the maximum is OnCalculate(30, 11); with Maximum = 100 it is 100, even if
        // OnCalculate(30, 11) is larger.
        return Maximum <= -1 ? OnCalculate(MaxYear, MaxMonth) : Maximum;
    }

    /// <summary>
    /// A negative index, such as -1, fails the check for either picker.
    /// </summary>
    public override bool IsValid => CurrentYear >= 0 && CurrentMonth >= 0;

    public override void Clear()
    {
        CurrentYear = CurrentMonth = 0;
    }

    public override double Calculate()
    {
        if (!IsValid)
        {
            throw new IndexOutOfRangeException("Both a year and month must be selected for " + Title + ".");
        }

        var value = OnCalculate(CurrentYear, CurrentMonth);

        // For example, value 200 with Maximum 120 returns 120; with Maximum -1 it returns 200.
        return Maximum > -1 ? Math.Min(Maximum, value) : value;
    }

    public override void Validate()
    {
        if (!IsValid)
        {
            throw new IndexOutOfRangeException("Both a year and month must be selected for " + Title + ".");
        }
    }

    private static int MaxYear  => NumberOfYears - 1;
    private static int MaxMonth => NumberOfMonths - 1;

    public override void SetMaxValue()
    {
        CurrentYear  = MaxYear;
        CurrentMonth = MaxMonth;
    }

    public override void CopyValueFrom(ParameterView? parameterView)
    {
        // The type must match exactly, so null and derived types are ignored without error.
        if (parameterView?.GetType() != typeof(TimeParameterView))
        {
            return;
        }

        var tpv = (TimeParameterView)parameterView;

        // Values are copied by label text rather than by index, so both views need option lists
        // that match.
        var yearString  = tpv.YearOptions[tpv.CurrentYear];
        var monthString = tpv.MonthOptions[tpv.CurrentMonth];

        // IndexOf returns -1 for a missing label, which Math.Max clamps to the first option.
        CurrentYear  = Math.Max(YearOptions.IndexOf(yearString), 0);
        CurrentMonth = Math.Max(MonthOptions.IndexOf(monthString), 0);
        IsChecked   = parameterView.IsChecked;
    }

    public override ParameterView MakeCopy()
    {
        // Only Maximum and the base properties carry over; the new view starts at 0 yrs 0 mos
        // because its constructor clears it.
        return CopyBaseImmutableProperties(new TimeParameterView(Title, Description) { Maximum = Maximum });
    }


    private void OnPickersValueChanged(object? sender, EventArgs e)
    {
        // The view itself, not the picker, is passed as sender.
        OnValueChanged?.Invoke(this, e);
    }

    public override string ToString()
    {
        // Prints the raw indices and always uses plural units, unlike the picker labels.
        return $"{CurrentYear} yrs {CurrentMonth} mos";
    }

    // CurrentYear BindableProperty
        // Backing BindableProperty to support data binding for CurrentYear.
        public static readonly BindableProperty CurrentYearProperty = BindableProperty.Create(
            nameof(CurrentYear),
            typeof(int),
            typeof(TimeParameterView),
            default(int));

        /// <summary>
        /// Index into YearOptions, and because labels match positions, also the number of years.
        /// </summary>
        public int CurrentYear
        {
            get => (int)GetValue(CurrentYearProperty);
            set => SetValue(CurrentYearProperty, value);
        }

        public static readonly BindableProperty CurrentMonthProperty = BindableProperty.Create(
            nameof(CurrentMonth),
            typeof(int),
            typeof(TimeParameterView),
            default(int));

        public int CurrentMonth
        {
            get => (int)GetValue(CurrentMonthProperty);
            set => SetValue(CurrentMonthProperty, value);
        }
    // End CurrentYear BindableProperty

    // YearOptions BindableProperty
        // Backing BindableProperty to support data binding for YearOptions.
        public static readonly BindableProperty YearOptionsProperty = BindableProperty.Create(
            nameof(YearOptions),
            typeof(ObservableCollection<string>),
            typeof(TimeParameterView),
            new ObservableCollection<string>());

        /// <summary>
        /// Replaced with a freshly built list in the constructor.
        /// </summary>
        public ObservableCollection<string> YearOptions
        {
            get => (ObservableCollection<string>)GetValue(YearOptionsProperty);
            set => SetValue(YearOptionsProperty, value);
        }

        public static readonly BindableProperty MonthOptionsProperty = BindableProperty.Create(
            nameof(MonthOptions),
            typeof(ObservableCollection<string>),
            typeof(TimeParameterView),
            new ObservableCollection<string>());

        public ObservableCollection<string> MonthOptions
        {
            get => (ObservableCollection<string>)GetValue(MonthOptionsProperty);
            set => SetValue(MonthOptionsProperty, value);
        }
    // End YearOptions BindableProperty
}
