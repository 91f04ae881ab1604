// Stand-in for OxyPlot.Maui.Skia (not served here): a view that shows a PlotModel; with no canvas it attaches the model and updates it when the plot is invalidated.
using Microsoft.Maui.Controls;

namespace OxyPlot.Maui.Skia;

public class PlotView : View, IPlotView
{
    public static readonly BindableProperty ModelProperty = BindableProperty.Create(nameof(Model), typeof(PlotModel), typeof(PlotView), null,
        propertyChanged: (bindable, oldValue, newValue) => ((PlotView)bindable).OnModelChanged((PlotModel)oldValue, (PlotModel)newValue));

    public PlotModel Model
    {
        get => (PlotModel)GetValue(ModelProperty);
        set => SetValue(ModelProperty, value);
    }

    public void InvalidatePlot(bool updateData = true)
    {
        var model = Model;
        if (model is null)
        {
            return;
        }

        lock (model.SyncRoot)
        {
            ((IPlotModel)model).Update(updateData);
        }
    }

    void OnModelChanged(PlotModel oldModel, PlotModel newModel)
    {
        ((IPlotModel)oldModel)?.AttachPlotView(null);
        ((IPlotModel)newModel)?.AttachPlotView(this);
        InvalidatePlot();
    }

    // No canvas, pointer or clipboard here: the model is kept up to date and nothing is drawn.
    PlotModel IPlotView.ActualModel => Model;

    Model IView.ActualModel => Model;

    IController IView.ActualController => null;

    OxyRect IView.ClientArea => new(0, 0, Math.Max(0, Width), Math.Max(0, Height));

    void IPlotView.HideTracker() { }

    void IPlotView.ShowTracker(TrackerHitResult trackerHitResult) { }

    void IPlotView.SetClipboardText(string text) { }

    void IView.HideZoomRectangle() { }

    void IView.ShowZoomRectangle(OxyRect rectangle) { }

    void IView.SetCursorType(CursorType cursorType) { }
}
