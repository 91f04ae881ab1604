/*
 * A plot view that asks its model to redraw, with refreshed data, each time its size changes.
 */
using OxyPlot.Maui.Skia;

namespace Welrodex.FmsCalculator.Components;

public class FmsPlotView : PlotView
{
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        Model?.InvalidatePlot(true);
    }
}
