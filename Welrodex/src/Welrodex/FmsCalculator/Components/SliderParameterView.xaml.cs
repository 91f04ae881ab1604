using System.Globalization;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Extensions;
using Welrodex.Converters;
using Welrodex.Interfaces;
using Welrodex.Interfaces.Generic;
using Welrodex.Models;
using Welrodex.Services;
using Welrodex.Validation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Welrodex.FmsCalculator.Components;

/// <summary>
/// A parameter view with a slider and an entry which is used for parameter input.
/// </summary>
public partial class SliderParameterView : ParameterView
{
    private bool _adjusting = false;
    private readonly ILogger<SliderParameterView> _logger = App.ServiceProvider.GetRequiredService<ILogger<SliderParameterView>>();
    /// <summary>
    /// The bindable property for the value in the entry
    /// </summary>
    public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(nameof(EntryText), typeof(string), typeof(SliderParameterView), defaultValue: "0", defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// The bindable property for the value of the slider
    /// </summary>
    public static readonly BindableProperty SliderValueProperty = BindableProperty.Create(nameof(SliderValue), typeof(double), typeof(SliderParameterView), defaultValue: 0.0, defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Gets or sets the minimum value of the slider and entry number validator.
    /// </summary>
    private static readonly BindableProperty MinimumProperty = BindableProperty.Create(
        nameof(Minimum),
        typeof(double),
        typeof(SliderParameterView),
        defaultValue: 0.0,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (newValue is null)
                return;
            var view = (SliderParameterView)bindable;
            var min = (double)newValue;
            view.ValueSlider.Minimum = Math.Min(view.ValueSlider.Maximum, min);
            view.SliderValue = view.SliderValue < min ? min : view.SliderValue;
            view.NumericValidationBehavior.MinimumValue = min;
        });

    /// <summary>
    /// Gets or sets the maximum value of the slider and entry number validator.
    /// </summary>
    private static readonly BindableProperty MaximumProperty = BindableProperty.Create(
        nameof(Maximum),
        typeof(double),
        typeof(SliderParameterView),
        defaultValue: 0.0,
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (newValue is null)
                return;
            var view = (SliderParameterView)bindable;
            var max = (double)newValue;
            view.ValueSlider.Maximum = Math.Max(view.ValueSlider.Minimum, max);
            view._adjusting = false;
            view.SliderValue = view.SliderValue > max ? max : view.SliderValue;
            view.NumericValidationBehavior.MaximumValue = max;
        });

    /// <summary>
    /// Gets or sets an event that unfocuses all sliders.
    /// </summary>
    public static EventHandler? UnfocusSliders { get; set; }

    /// <summary>
    /// Gets or sets a string the represents the name of the input parameter.
    /// </summary>
    public string ParameterName { get; init; }

    /// <summary>
    /// Gets or sets the regex pattern of the entry.
    /// </summary>
    public string Expression
    {
        get => TextValidationBehavior.RegexPattern ?? String.Empty;
        init => TextValidationBehavior.RegexPattern = value;
    }



    /// <summary>
    /// Gets or sets the error string of the parameter view input.
    /// </summary>
    public string ErrorText { get; set; } = String.Empty;

    string _ghostValue = String.Empty;

    /// <summary>
    /// Gets or sets the step value of the slider.
    /// </summary>
    public double StepValue { get; init; } = 0.1;

    /// <summary>
    /// Initializes a new instance of the <see cref="SliderParameterView"/> class.
    /// </summary>
    /// <param name="title">Title of the parameter view</param>
    /// <param name="description">Description of the parameter view</param>
    public SliderParameterView(string title, string description) : base(title, description)
    {
        InitializeComponent();
        BindingContext = this;
        ParameterName = title;
        _adjusting = false;

        //Subscribe to the event and unfocus
        Loaded += (_, _) => UnfocusSliders += OnUnfocusSliders;
        Unloaded += (_, _) => UnfocusSliders -= OnUnfocusSliders;
    }

    private void OnUnfocusSliders(object? sender, EventArgs e)
    {
        ValueEntry.Unfocus();
    }

    /// <summary>
    /// Changes the state of the boxes when the parameter view is in its disabled state.
    /// </summary>
    protected override void OnParentChanged()
    {
        base.OnParentChanged();
        ValueEntry.IsEnabled = Enabled;
        ValueSlider.IsEnabled = Enabled;
        ParameterReset.IsEnabled = Enabled;
    }

    public void OnSliderFocused(object sender, FocusEventArgs e) => EntryText = String.Empty;

    public async void OnSliderValueChanged(object sender, ValueChangedEventArgs e)
    {
        try
        {
            if (_adjusting)
                return;
            _adjusting = true;
            EntryText = _ghostValue = PreciseSteppedSliderValue.ToString(ValueFormat);
            OnValueChanged?.Invoke(this, e);
            await Task.Yield();
            await Task.Delay(1);
            _adjusting = false;
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            var alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
            await alertService.DisplayAlert("Error", ex.StackTrace ?? ex.Message, "OK");
        }
    }

    public async void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            if (_adjusting)
                return;
            _ghostValue = e.NewTextValue;
            if (!EntryHasValidRange())
                return;
            if (!String.IsNullOrEmpty(e.NewTextValue) && !Double.TryParse(e.NewTextValue, out _))
                return;
            _adjusting = true;
            SliderValue = String.IsNullOrEmpty(e.NewTextValue) ? Minimum : Double.Parse(e.NewTextValue);
            await Task.Yield();
            await Task.Delay(1);
            OnValueChanged?.Invoke(this, e);
            _adjusting = false;
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            var alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
            await alertService.DisplayAlert("Error", ex.StackTrace ?? ex.Message, "OK");
        }
    }

    public async void OnEntryFocused(object sender, FocusEventArgs e)
    {
        try
        {
            if (_adjusting)
                return;
            _adjusting = true;
            _ghostValue = EntryText;
            EntryText = String.Empty;
            await Task.Yield();
            await Task.Delay(1);
            _adjusting = false;
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            var alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
            await alertService.DisplayAlert("Error", ex.StackTrace ?? ex.Message, "OK");
        }
    }

    //Restore the ghost value
    public void OnEntryUnfocused(object sender, FocusEventArgs e) => EntryText = _ghostValue;

    /// <summary>
    /// Gets the maximum value of the calculator.
    /// </summary>
    /// <returns>
    /// The maximum value of the calculator.
    /// </returns>
    public override double GetMaxCalculationValue() => OnCalculate(Maximum, 0);

    /// <summary>
    /// Calculates a double value based on the FMS values.
    /// </summary>
    /// <returns>
    /// A double value calculated based on the FMS values.
    /// </returns>
    public override double Calculate()
    {
        Validate();
        return Math.Max(OnCalculate(PreciseSteppedSliderValue, 0), 0);
    }

    /// <summary>
    /// Copies the value from a slider parameter view
    /// </summary>
    /// <param name="parameterView"></param>
    public override void CopyValueFrom(ParameterView parameterView)
    {
        if (parameterView?.GetType() != typeof(SliderParameterView))
            return;
        var value = ((SliderParameterView)parameterView).PreciseSteppedSliderValue;
        _adjusting = false;
        SliderValue = Math.Min(Maximum, Math.Max(Minimum, value));
        IsChecked = parameterView.IsChecked;
    }

    /// <summary>
    /// Makes a copy of the current parameter view
    /// </summary>
    /// <returns></returns>
    public override ParameterView MakeCopy() => CopyBaseImmutableProperties(new SliderParameterView(Title!, Description!)
    {
        StepValue = StepValue,
        Maximum = Maximum,
        Minimum = Minimum,
        Expression = Expression
    });

    public override bool IsValid => MainValidator.IsValid;

    /// <summary>
    /// Resets the slider and entry value the default minimum value.
    /// </summary>
    public override void Clear()
    {
        SliderValue = Minimum;
        EntryText = SliderValue.ToString(ValueFormat);
        EntryHasValidRange();
    }

    /// <summary>
    /// Sets the slider and entry fields to the maximum value.
    /// </summary>
    public override void SetMaxValue()
    {
        SliderValue = Maximum;
        EntryText = SliderValue.ToString(ValueFormat);
        EntryHasValidRange();
    }

    /// <summary>
    /// Determines the error associated with the current entry.
    /// </summary>
    /// <returns></returns>
    private bool EntryHasValidRange()
    {
        Double.TryParse(EntryText, NumberStyles.Any, CultureInfo.CurrentCulture, out double entryValue);
        if (entryValue < Minimum)
        {
            ErrorText = $"{ParameterName} cannot be less than {Minimum}";
            ErrorTextLabel.Text = ErrorText;
            ErrorTextContainer.IsVisible = true;
            return false;
        }

        if (entryValue > Maximum)
        {
            ErrorText = $"{ParameterName} cannot be greater than {Maximum}";
            ErrorTextLabel.Text = ErrorText;
            ErrorTextContainer.IsVisible = true;
            return false;
        }

        if (TextValidationBehavior is not null && !TextValidationBehavior.IsValid)
        {
            ErrorText = $"{ParameterName} format is invalid";
            ErrorTextLabel.Text = ErrorText;
            ErrorTextContainer.IsVisible = true;
            return false;
        }

        if (ErrorTextLabel is null)
            return true;
        ErrorText = String.Empty;
        ErrorTextLabel.Text = ErrorText;
        ErrorTextContainer.IsVisible = false;
        return true;
    }

    public override void Validate()
    {
        if (MainValidator is not null && !MainValidator.IsValid)
            throw new FormatException($"{ErrorText}.");
    }

    public string ValueFormat
    {
        get
        {
            string stepValueString = StepValue.ToString(CultureInfo.InvariantCulture);
            while (stepValueString.EndsWith("0", StringComparison.CurrentCulture) && stepValueString.Contains('.', StringComparison.CurrentCulture))
            {
                stepValueString.Remove(stepValueString.Length - 2);
            }
            var decimalLocation = stepValueString.IndexOf(".", StringComparison.CurrentCulture);
            if (decimalLocation < 0)
                return "0";
            var precision = stepValueString[(decimalLocation + 1)..].Length;
            return $"0.{new String('0', precision)}";
        }
    }

    public override string ToString() => PreciseSteppedSliderValue.ToString(ValueFormat);

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
    }

    /// <summary>
    /// Gets or sets the value of the EntryText property.
    /// </summary>
    public String EntryText
    {
        get => (String)GetValue(EntryTextProperty);
        set => SetValue(EntryTextProperty, value);
    }

    /// <summary>
    /// Gets the slider value rounded to the nearest step
    /// </summary>
    public double PreciseSteppedSliderValue => Double.Parse(((double)Math.Floor((decimal)SliderValue / (decimal)StepValue) * StepValue).ToString(ValueFormat));

    /// <summary>
    /// Gets or sets the value of the SliderValue property
    /// </summary>
    public double SliderValue
    {
        get => (double)GetValue(SliderValueProperty);
        set => SetValue(SliderValueProperty, value);
    }

    /// <summary>
    /// Gets the value of the Minimum property.
    /// </summary>
    public double Minimum
    {
        get => (double)GetValue(MinimumProperty);
        init => SetValue(MinimumProperty, value);
    }

    /// <summary>
    /// Gets the value of the Maximum property.
    /// </summary>
    public double Maximum
    {
        get => (double)GetValue(MaximumProperty);
        init => SetValue(MaximumProperty, value);
    }
}
