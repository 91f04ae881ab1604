/*
 * Abstract base for one calculator input control. Subclasses supply the input, validation,
 * clearing and copying. The base evaluates the NCalc formula in Calculation with x and y bound,
 * and turns the result into a pie slice, a legend row and a results row. Services are pulled from
 * App.ServiceProvider as fields are initialised. The tutorial command builds a locked copy, syncs
 * its value, and routes edits made on the copy back here before it navigates.
 */
using System.Globalization;
using CommunityToolkit.Mvvm.Input;
using Welrodex.FmsCalculator.Constants;
using Welrodex.FmsCalculator.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NCalc;
using OxyPlot.Series;

namespace Welrodex.FmsCalculator.Components;

public abstract partial class ParameterView : ContentView
{
    public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(ParameterView), string.Empty);
    public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(ParameterView), true);
    public static readonly BindableProperty HasResetButtonProperty = BindableProperty.Create(nameof(HasResetButton), typeof(bool), typeof(ParameterView), true);
    public static readonly BindableProperty TutorialButtonIsVisibleProperty = BindableProperty.Create(nameof(TutorialButtonIsVisible), typeof(bool), typeof(ParameterView), false);
    private static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ParameterView), string.Empty);
    private static readonly BindableProperty CanToggleProperty = BindableProperty.Create(nameof(CanToggle), typeof(bool), typeof(ParameterView), true);
    /// <summary>
    /// The default icon uses the TextLight resource colour, or white if that resource is absent.
    /// The default is built once, so every view shares this one FontImageSource.
    /// </summary>
    private static readonly BindableProperty TutorialButtonImageSourceProperty = BindableProperty.Create(nameof(TutorialButtonImageSource), typeof(ImageSource), typeof(ParameterView), new FontImageSource { Color = Welrodex.Helpers.ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Colors.White, Glyph = FmsIcons.FmsParameterTutorialButtonImage, Size = 20 });

    /// <summary>
    /// These fields are resolved during construction, so App.ServiceProvider must already be built
    /// before any ParameterView is created.
    /// </summary>
    private readonly Interfaces.Generic.IAlertService _alertService = App.ServiceProvider.GetRequiredService<Interfaces.Generic.IAlertService>();
    private readonly Interfaces.Generic.IFileAccessService _fileAccessService = App.ServiceProvider.GetRequiredService<Interfaces.Generic.IFileAccessService>();
    private readonly ILogger<ParameterView> _logger = App.ServiceProvider.GetRequiredService<ILogger<ParameterView>>();
    private readonly Navigation.INavigationService _navigationService = App.ServiceProvider.GetRequiredService<Navigation.INavigationService>();
    /// <summary>
    /// Holds the raw relative path. The TutorialPageSource getter resolves it against the config
    /// assets location.
    /// </summary>
    private string _tutorialPageSource = string.Empty;

    protected ParameterView(string title, string description) : base()
    {
        BindingContext = this;
        Title = title;
        Description = description;
        // Records the creation time. Private init keeps it fixed afterwards.
        TimeStamp = DateTime.Now;
    }

    public DateTime TimeStamp { get; private init; }
    public abstract bool IsValid { get; }

    public int Id { get; set; } = -1;
    public string FactorLabel { get; set; } = string.Empty;

    /// <summary>
    /// The base returns 0, and this value becomes the Max in legend and results rows unless a
    /// subclass overrides it.
    /// </summary>
    public virtual double GetMaxCalculationValue() => 0;

    public EventHandler? OnValueChanged { get; set; }

    public Microsoft.Maui.Graphics.Color ChartColor { get; set; } = Colors.Transparent;

    /// <summary>
    /// The default formula "x" passes the input through unchanged.
    /// </summary>
    public string Calculation { get; set; } = "x";
    public bool Enabled { get; set; } = true;
    public abstract void Clear();
    public abstract double Calculate();

    public abstract void SetMaxValue();

    public abstract void Validate();

    public abstract void CopyValueFrom(ParameterView parameterView);

    /// <summary>
    /// Copies identity and presentation settings onto another instance and returns that instance.
    /// Because the raw path goes through the TutorialPageSource setter, the target's tutorial
    /// button also becomes visible when the path is non-empty.
    /// </summary>
    public ParameterView CopyBaseImmutableProperties(ParameterView parameter)
    {
        parameter.Id = Id;
        parameter.FactorLabel = FactorLabel;
        parameter.ChartColor = ChartColor;
        parameter.Calculation = Calculation;
        parameter.TutorialPageSource = _tutorialPageSource;
        return parameter;
    }

    public abstract ParameterView MakeCopy();

    /// <summary>
    /// For example, with Calculation "x*2" and x = 3, the result is 6. The y argument is only set
    /// when a caller passes it.
    /// </summary>
    protected double OnCalculate(double x, double y = 0)
    {
        try
        {
            Expression expression = new Expression(Calculation);
            expression.Parameters["x"] = x;
            expression.Parameters["y"] = y;
            object eval = expression.Evaluate();
            // The result is turned into text with the current culture and parsed back with that
            // same culture. If that parse fails, an integer parse is tried.
            if (double.TryParse(eval.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out double result))
            {
                return result;
            }
            else if (int.TryParse(eval.ToString(), out int intResult))
            {
                return intResult;
            }

            // A result that is not numeric, such as a boolean, yields 0.
            return 0;
        }
        catch (Exception e)
        {
            // A formula error is logged and gives 0, so charts and rows still render.
            _logger.LogError("Exception: {message}", e.Message);
            return 0;
        }
    }

    public PieSlice? PieSlice
    {
        get
        {
            // The slice is rebuilt, and Calculate runs again, on every read. A parameter without a
            // FactorLabel is left out of the chart.
            if(!string.IsNullOrEmpty(FactorLabel))
            {
                return new PieSlice(FactorLabel, Calculate())
                {
                    Fill = ChartColor.ToOxyColor()
                };
            }

            return null;
        }
    }

    public LegendRow? LegendRow
    {
        get
        {
            if (!string.IsNullOrEmpty(FactorLabel))
            {
                // Value and Max are init-only on LegendRow, so this row keeps the values from the
                // moment it was built and does not follow later changes.
                return new LegendRow
                {
                    Title = FactorLabel,
                    Value = Calculate(),
                    Max = GetMaxCalculationValue(),
                    BoxColor = ChartColor,
                    IsVisible = IsVisible
                };
            }

            return null;
        }
    }

    public ResultsRow? ResultsRow
    {
        get
        {
            if (!string.IsNullOrEmpty(FactorLabel))
            {
                // Uses the same format as the legend. For example, 2.5 out of 5 becomes
                // "2.50/5.00".
                return new ResultsRow
                {
                    Title = FactorLabel,
                    Value = $"{Calculate():0.00}/{GetMaxCalculationValue():0.00}",
                    IsVisible = IsVisible,
                    Checked = IsChecked
                };
            }

            return null;
        }
    }

    public string TutorialPageSource
    {
        get
        {
            // Leading slashes are trimmed before the stored path is joined to the current config
            // assets location.
            return _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, _tutorialPageSource.TrimStart('/'));
        }

        set
        {
            _tutorialPageSource = value;
            // The tutorial button is shown only while a path is set.
            TutorialButtonIsVisible = !string.IsNullOrEmpty(_tutorialPageSource);
        }
    }

    /// <summary>
    /// The toolkit generates a NavigateTutorialCommand property from this method.
    /// </summary>
    [RelayCommand]
    private async Task NavigateTutorial()
    {
        // handle error if the tutorial page cannot be found
        if (!_fileAccessService.FileExists(TutorialPageSource))
        {
            // Debug builds show the missing path in the message, and other builds show a generic
            // message.
            await _alertService.DisplayAlert("Error", Welrodex.Constants.BuildConditions.DebugBuild ? $"The tutorial page at {_tutorialPageSource} could not be found. Please make sure it is included in the resources and try again." : "The tutorial for this parameter could not be loaded. Please contact support.", "OK");

            return;
        }

        ParameterView tutorialParameter = MakeCopy();

        await Task.Yield();

        await Task.Delay(10);

        // The value is copied onto the new instance only after the yield and the 10 ms delay.
        tutorialParameter.CopyValueFrom(this);

        // The copy cannot be toggled or edited, and it has no tutorial button of its own.
        tutorialParameter.CanToggle = false;
        tutorialParameter.Enabled = false;
        tutorialParameter.TutorialButtonIsVisible = false;

        #pragma warning disable RS0030 // Do not use banned APIs
        // Each change on the tutorial copy is written back into this instance through
        // CopyValueFrom.
        tutorialParameter.OnValueChanged += (paramSender, _) => { CopyValueFrom(paramSender as ParameterView); };
            #pragma warning restore RS0030 // Do not use banned APIs

        _navigationService.FmsParameterTutorialPageNavigationHandler(tutorialParameter, TutorialPageSource);
    }

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string Description { get => (string)GetValue(DescriptionProperty); init => SetValue(DescriptionProperty, value); }
    public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    public bool HasResetButton { get => (bool)GetValue(HasResetButtonProperty); init => SetValue(HasResetButtonProperty, value); }
    public bool CanToggle { get => (bool)GetValue(CanToggleProperty); set => SetValue(CanToggleProperty, value); }
    public bool TutorialButtonIsVisible { get => (bool)GetValue(TutorialButtonIsVisibleProperty); set => SetValue(TutorialButtonIsVisibleProperty, value); }
    public ImageSource TutorialButtonImageSource { get => (ImageSource)GetValue(TutorialButtonImageSourceProperty); init => SetValue(TutorialButtonImageSourceProperty, value); }

    public void OnTitleLabelTapped(object sender, EventArgs e)
    {
        // When CanToggle is false, a tap always sets IsChecked to true. Otherwise each tap flips
        // the current value.
        IsChecked = !CanToggle || !IsChecked;
    }

    public void OnClearButtonClicked(object sender, EventArgs e)
    {
        Clear();
    }
}
