/*
 * Base view for a calculator parameter whose value is picked from a list of choices, each pairing
 * a text with a number. The constructor keeps the ChoiceValue list and builds the bindable Choices
 * list of their strings in the same order. CurrentIndex points into Choices, and CurrentChoice
 * maps the selected string back to a ChoiceValue by comparing it with each Choice. Calculate,
 * Validate, SetMaxValue, ToString and CopyValueFrom all work through that index, and a negative
 * index means nothing is chosen.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using Microsoft.Maui.Layouts;

namespace Welrodex.FmsCalculator.Components;

public abstract class ValueChoiceParameterView : ParameterView
{
    protected List<ChoiceValue> ChoiceValues { get; init; }

    /// <summary>
    /// Max throws on an empty list, so GetMaxCalculationValue does too when there are no choices;
    /// MaxIndex checks the count first and never reaches it.
    /// </summary>
    private double HighestChoiceValue => ChoiceValues.Max(c => c.Value);

    protected ValueChoiceParameterView(string title, string description, List<ChoiceValue> choices) : base(title, description)
    {
        // Binding the view to itself lets bindings inside it resolve against CurrentIndex and
        // Choices.
        BindingContext = this;

        // A null list becomes empty for both collections, so they stay the same length with
        // matching positions.
        ChoiceValues = choices ?? new List<ChoiceValue>();
        Choices = new ObservableCollection<string>((choices ?? new List<ChoiceValue>()).Select(c => c.ToString()));
    }

    // Index in choices of the first choice that has the highest value
    private int MaxIndex => Choices.Count <= 0 ? - 1 : Choices.IndexOf(ChoiceValues.FirstOrDefault(c => c.Value.Equals(HighestChoiceValue))?.ToString() ?? string.Empty);

    public override void SetMaxValue()
    {
        // With no choices MaxIndex is -1 and the current selection is left as it is. Example:
        // values 1, 3, 3 give a highest value of 3, and the first match sets index 1.
        if (MaxIndex < 0)
        {
            return;
        }

        CurrentIndex = MaxIndex;
    }

    public ChoiceValue CurrentChoice => CurrentIndex < 0 ? null : ChoiceValues.FirstOrDefault(c => c.Choice == Choices[CurrentIndex]);

    /// <summary>
    /// Throws instead of returning a number when nothing is selected, so callers run Validate or
    /// check IsValid first.
    /// </summary>
    public override double Calculate() => CurrentChoice?.Value ?? throw new Exception();

    public override bool IsValid => CurrentIndex >= 0;

    /// <summary>
    /// Clearing selects the first choice rather than none.
    /// </summary>
    public override void Clear() => CurrentIndex = 0;

    public override double GetMaxCalculationValue() => HighestChoiceValue;

    public override string ToString() => IsValid ? Choices[CurrentIndex] : string.Empty;

    protected virtual void OnChoicesChange(object oldVal, object newVal) {}

    public override void Validate()
    {
        if (CurrentIndex < 0)
        {
            throw new Exception($"Please select an option for {Title}");
        }
    }
    
    public override void CopyValueFrom(ParameterView parameterView)
    {
        // Only another choice view is copied from; any other view returns here, and its IsChecked
        // state is not copied either.
        if (parameterView is not ValueChoiceParameterView || !typeof(ValueChoiceParameterView).GetTypeInfo().IsAssignableFrom(parameterView.GetType().GetTypeInfo()))
        {
            return;
        }

        var choice = ((ValueChoiceParameterView)parameterView).CurrentChoice;
        if (choice != null)
        {
            // Matches by text, so a source choice that is missing from this view's list leaves the
            // index unchanged, while IsChecked is still copied below.
            var index = Choices.IndexOf(choice.ToString());
            if (index >= 0)
            {
                CurrentIndex = index;
            }
        }

        IsChecked = parameterView.IsChecked;
    }

    public virtual int CurrentIndex
    {
        get => (int)GetValue(CurrentIndexProperty);
        set => SetValue(CurrentIndexProperty, value);
    }

    public ObservableCollection<string> Choices
    {
        get => (ObservableCollection<string>)GetValue(ChoicesProperty);
        set => SetValue(ChoicesProperty, value);
    }

    /// <summary>
    /// The default of 0 selects the first choice, and two-way mode lets a bound control write the
    /// selection back.
    /// </summary>
    protected static readonly BindableProperty CurrentIndexProperty = BindableProperty.Create(
        nameof(CurrentIndex), typeof(int), typeof(ValueChoiceParameterView), 0, BindingMode.TwoWay);
    /// <summary>
    /// Each change is forwarded to OnChoicesChange, which subclasses override to react to a new
    /// list.
    /// </summary>
    private static readonly BindableProperty ChoicesProperty = BindableProperty.Create(
        nameof(Choices), typeof(ObservableCollection<string>), typeof(SegmentedParameterView), new ObservableCollection<string>(), BindingMode.TwoWay,
        propertyChanged: (bindable, oldValue, newValue) => ((ValueChoiceParameterView) bindable).OnChoicesChange(oldValue, newValue));
}
