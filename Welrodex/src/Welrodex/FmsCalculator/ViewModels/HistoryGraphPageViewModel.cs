/*
 * Builds a cut-score history chart from a queue of FmsCutRecord entries each time the page
 * appears, comparing past cycle cut scores with the currently computed final multiple score.
 * Appearing resets the shared PlotModel and adds three axes: a category axis of cycles, a score
 * axis whose top depends on the active pay grade, and a hidden 0–10 axis. It then titles the
 * legend from the first record and drains the queue into one bar per cycle. Last, it overlays a
 * red horizontal line from AxisFunc, which reads the same ActiveParameterGroup state as the axis
 * setup.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.FmsCalculator.Constants;
using Welrodex.FmsCalculator.Enums;
using Welrodex.FmsCalculator.Models;
using Welrodex.ViewModels;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;

namespace Welrodex.FmsCalculator.ViewModels;

/// <summary>
/// ViewModel for the Fms Comparison Page.
/// </summary>
public sealed partial class HistoryGraphPageViewModel : ViewModelBase
{
    /// <summary>
    /// Ignores its input and returns the active group's computed FMS, so the function series built
    /// from it is a flat line at the calculated score; ComputeFms is called again at each sample
    /// point.
    /// </summary>
    private static Func<double, double> AxisFunc => x => { return ActiveParameterGroup.Parameters.ComputeFms(); };

    [ObservableProperty]
#pragma warning disable CS8618
    private PlotModel _plotModel = new PlotModel();
#pragma warning restore CS8618
    
    [ObservableProperty]
#pragma warning disable CS8618
    private string _fmsLegendTitle = string.Empty;

#pragma warning restore CS8618

    [RelayCommand]
    private void Appearing(Queue<FmsCutRecord>? pendingCuts)
    {
        FmsLegendTitle = "FMS Comparison";

        PlotModel.Title = string.Empty;
        PlotModel.TitleColor = OxyColors.White;
        PlotModel.TitleFontSize = 28;
        PlotModel.Background = OxyColors.Transparent;
        PlotModel.PlotAreaBorderColor = OxyColors.White;
        PlotModel.IsLegendVisible = false;
        // Axes, series and legends are cleared first because the same PlotModel instance is reused
        // on every appearance; without this each visit would stack another copy of every axis and
        // series.
        PlotModel.Legends.Clear();
        PlotModel.Axes.Clear();
        PlotModel.Series.Clear();
        // The legend is configured but hidden by IsLegendVisible = false above; its font size is
        // 18 when AndroidBuild is set and 16 otherwise.
        PlotModel.Legends.Add(new Legend
        {
            LegendBackground = OxyColor.FromRgb(21, 50, 87),
            LegendBorder = OxyColors.White,
            LegendFontSize = AndroidBuild ? 18 : 16,
            LegendPosition = LegendPosition.LeftTop,
            LegendTextColor = OxyColors.White,
        });

        // Its labels start empty and are appended in the loop below, one per dequeued cut, rotated
        // -90 degrees.
        var rankCycleAxis = new CategoryAxis
        {
            Title = "Cycle",
            TitleColor = OxyColors.White,
            AxisTitleDistance = 16,
            TextColor = OxyColors.White,
            AxislineColor = OxyColors.White,
            TicklineColor = OxyColors.White,
            Position = AxisPosition.Bottom,
            IsZoomEnabled = false,
            IsPanEnabled = false,
            Key = "cycleAxis",
            Angle = -90
        };

        // The top of the score scale follows the pay grade: 230 for E5, 300 for E6 and 250 for
        // every other grade; the floor is fixed at 0 with no padding.
        var finalMultipleScoreAxis = new LinearAxis
        {
            Title = "Final Multiple Score",
            TitleColor = OxyColors.White,
            AxisTitleDistance = 8,
            TextColor = OxyColors.White,
            AxislineColor = OxyColors.White,
            TicklineColor = OxyColors.White,
            Position = AxisPosition.Left,
            MinimumPadding = 0,
            AbsoluteMinimum = 0,
            Minimum = 0,
            Maximum = ActiveParameterGroup.Parameters.PayGrade switch
            {
                FmsPayGrade.E5 => 230,
                FmsPayGrade.E6 => 300,
                _ => 250
            },
            IsZoomEnabled = false,
            IsPanEnabled = false,
            Key = "finalMultipleScoreAxis",
            Angle = -90
        };

        // This invisible bottom axis spans 0 to 10 and gives the calculated-score line its own
        // horizontal range. It matches the 0–10 domain of the function series, so the line crosses
        // the whole plot width however many cycles are shown.
        var horizontalLineAxis = new LinearAxis
        {
            Title = string.Empty,
            TitleColor = OxyColors.Transparent,
            TextColor = OxyColors.Transparent,
            AxislineColor = OxyColors.Transparent,
            TicklineColor = OxyColors.Transparent,
            Position = AxisPosition.Bottom,
            MinimumPadding = 0,
            AbsoluteMinimum = 0,
            AbsoluteMaximum = 10,
            IsZoomEnabled = false,
            IsPanEnabled = false,
            Key = "horizontalLineAxis",
        };

        PlotModel.Axes.Add(rankCycleAxis);
        PlotModel.Axes.Add(finalMultipleScoreAxis);
        PlotModel.Axes.Add(horizontalLineAxis);

        // The two axis keys measure bar values on the score axis and group the bars by the cycle
        // categories.
        var barSeries = new BarSeries
        {
            Title = "Cut Scores",
            FillColor = OxyColor.FromRgb(34, 152, 255),
            XAxisKey = "finalMultipleScoreAxis",
            YAxisKey = "cycleAxis"
        };

        // A non-null empty queue stops here with a blank legend title and axes but no series. A
        // null queue does not match 'is 0', so it falls through and is caught by the null Peek
        // result below.
        if (pendingCuts?.Count is 0)
        {
            FmsLegendTitle = string.Empty;
            return;
        }

        // Peek leaves the first record in the queue, so it still gets its bar in the loop below;
        // here it only supplies the legend title.
        FmsCutRecord? firstCutRecord = pendingCuts?.Peek();
        if (firstCutRecord is null)
        {
            FmsLegendTitle = string.Empty;
            return;
        }

        switch (firstCutRecord.BranchClass)
        {
            case ("Canvasser Recruiter"):
                FmsLegendTitle = "Canvasser Recruiter Cut Scores";
                break;
            default:
            {
                // A positive NEC group goes in parentheses after the exam rate. For example, rate
                // X with group 3 gives 'X(3) <class> Cut Scores'.
                if (firstCutRecord.NecGroup > 0)
                {
                    FmsLegendTitle = $"{firstCutRecord.ExamRate}({firstCutRecord.NecGroup}) {firstCutRecord.BranchClass} Cut Scores";
                    break;
                }

                FmsLegendTitle = $"{firstCutRecord.ExamRate} {firstCutRecord.BranchClass} Cut Scores";
                break;
            }
        }

        // Dequeue empties the caller's queue, so a second Appearing with the same queue object
        // finds it empty and leaves the chart without series.
        while (pendingCuts?.Count > 0)
        {
            FmsCutRecord cut = pendingCuts.Dequeue();
            switch (cut.FmsCut)
            {
                // When no candidate advanced, the bar is drawn at the score axis maximum for the
                // pay grade, so it fills the full chart height.
                case ("None Advanced"):
                    rankCycleAxis.ActualLabels.Add($"{cut.Cycle:000}: None");
                    switch (ActiveParameterGroup.Parameters.PayGrade)
                    {
                        // E0 adds a label but no bar.
                        case FmsPayGrade.E0:
                            break;
                        case FmsPayGrade.E5:
                            barSeries.Items.Add(new BarItem(230, -1));
                            break;
                        case FmsPayGrade.E6:
                            barSeries.Items.Add(new BarItem(300, -1));
                            break;
                        case FmsPayGrade.E7:
                            barSeries.Items.Add(new BarItem(250, -1));
                            break;
                        default:
                            barSeries.Items.Add(new BarItem(250, -1));
                            break;
                    }
                    break;
                // When everyone advanced, a fixed short bar of 20 marks the cycle and its label
                // reads All.
                case ("All Advanced"):
                    rankCycleAxis.ActualLabels.Add($"{cut.Cycle:000}: All");
                    barSeries.Items.Add(new BarItem(20, -1));
                    break;
                default:
                    // Numeric cut strings become bar heights, parsed with the current culture; a
                    // category index of -1 places each bar by its position among the bar items.
                    if (double.TryParse(cut.FmsCut, out double cutScore))
                    {
                        rankCycleAxis.ActualLabels.Add($"{cut.Cycle:000}");
                        barSeries.Items.Add(new BarItem(cutScore, -1));
                    }
                    else
                    {
                        // Any other text is kept in the label and drawn as a zero-height bar.
                        rankCycleAxis.ActualLabels.Add($"{cut.Cycle:000}: {cut.FmsCut}");
                        barSeries.Items.Add(new BarItem(0, -1));
                    }
                    break;
            }
        }

        PlotModel.Series.Add(barSeries);
        // The line is sampled from 0 to 10 in steps of 0.1 (about 101 points) against the hidden
        // horizontal axis, and every point sits at the computed FMS. This gives a red reference
        // line to compare each cut bar against.
        PlotModel.Series.Add(new FunctionSeries(AxisFunc, 0, 10, 0.1, "Calculated Score")
        {
            Color = OxyColors.Red,
            StrokeThickness = 4.0,
            XAxisKey = "horizontalLineAxis",
            YAxisKey = "finalMultipleScoreAxis",
        });
    }
}
