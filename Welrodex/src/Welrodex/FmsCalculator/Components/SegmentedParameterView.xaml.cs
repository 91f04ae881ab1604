/*
 * A segmented-control choice parameter. The constructor fills the control with the segments' text
 * and selects the first one. Unless the title contains "Prospective Paygrade", it also records the
 * index of the largest segment value so that SetMaxValue can select it. On each selection change,
 * sliders are unfocused, the handler pauses briefly, and then OnPaygradeChange is raised with the
 * pay grade parsed from ToString().
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Welrodex.FmsCalculator.Enums;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using System.Threading.Tasks;
using Telerik.Maui.Controls;

namespace Welrodex.FmsCalculator.Components;

public partial class SegmentedParameterView : ValueChoiceParameterView
{
    public FmsPayGrade PayGrade 
    {
        // Parses ToString() as an FmsPayGrade name and falls back to E0 when parsing fails.
        get => Enum.TryParse(ToString(), out FmsPayGrade paygrade) ? paygrade : FmsPayGrade.E0;
    }
    public EventHandler<FmsPayGrade> OnPaygradeChange { get; set; }

    public override void SetMaxValue()
    {
        // The flag stays false when no segments were given or the title contains "Prospective
        // Paygrade", so the call is ignored.
        if (!AllowSetMaxValue)
            return;
            
        SegmentedControl.SelectedIndex = HighestValueIndex;
    }

    int HighestValueIndex { get; set; }
    bool AllowSetMaxValue{ get; set; }
    public SegmentedParameterView(string title, string description, List<ChoiceValue> segments = null) :
        base(title, description, segments)
    {
        InitializeComponent();
        if (segments != null && segments.Count > 0)
        {
            if (!title.Contains("Prospective Paygrade"))
            {
                var values = segments.Select(segment => segment.Value).Select(x => (int)x).ToList();
                // A strictly-greater comparison keeps the first maximum: values 3, 7, 7 give index
                // 1.
                var max = values
                            .Select((value, index) => new { Value = value, Index = index })
                            .Aggregate(new { Value = values[0], Index = 0 }, (max, next) => next.Value > max.Value ? next : max);
                HighestValueIndex = max.Index;
                AllowSetMaxValue = true;
            }

            Choices = new ObservableCollection<string>(segments.Select(x => x.ToString()));
            HasResetButton = false;
            SegmentedControl.ItemsSource = Choices;
            SegmentedControl.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Copies Enabled onto the control whenever the parent changes.
    /// </summary>
    protected override void OnParentChanged() { base.OnParentChanged(); SegmentedControl.IsEnabled = Enabled; }

    public override int CurrentIndex
    {
        get => SegmentedControl.SelectedIndex;
        set
        {
            SegmentedControl.SelectedIndex = value;
            // Updates both the control and the bindable property.
            SetValue(CurrentIndexProperty, value);
        }
    }

    public override ParameterView MakeCopy() => CopyBaseImmutableProperties(new SegmentedParameterView(Title, Description, ChoiceValues));

    protected override void OnChoicesChange(object oldVal, object newVal)
    {
        base.OnChoicesChange(oldVal, newVal);
        // Skips the update while the control has not been created yet.
        if (SegmentedControl == null)
            return;

        SegmentedControl.ItemsSource = (ObservableCollection<string>)newVal;
    }

    private async void OnSelectionChanged(object sender, EventArgs eventArgs)
    {
        try
        {
            SliderParameterView.UnfocusSliders?.Invoke(sender, eventArgs);
            // PayGrade is read only after a yield and a 5 ms delay.
            await Task.Yield();
            await Task.Delay(5);
            OnPaygradeChange?.Invoke(this, PayGrade);
        }
        catch (Exception e)
        {
            // Because the handler is async void, errors are logged here (message only) rather than
            // propagated.
            App.ServiceProvider.GetRequiredService<ILogger<SegmentedParameterView>>().LogError("Exception: {message}", e.Message);
        }
    }
}
