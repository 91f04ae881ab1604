// Stand-in for CommunityToolkit.Maui (not served here): validates the Text of the input view it is attached to, sets IsValid and applies ValidStyle/InvalidStyle.
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Behaviors;

public abstract class ValidationBehavior : Behavior<VisualElement>
{
    public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ValidationBehavior), true, BindingMode.OneWayToSource);

    public static readonly BindableProperty FlagsProperty = BindableProperty.Create(nameof(Flags), typeof(ValidationFlags), typeof(ValidationBehavior), ValidationFlags.ValidateOnValueChanged);

    public static readonly BindableProperty ValidStyleProperty = BindableProperty.Create(nameof(ValidStyle), typeof(Style), typeof(ValidationBehavior), null,
        propertyChanged: (bindable, _, _) => ((ValidationBehavior)bindable).UpdateStyle());

    public static readonly BindableProperty InvalidStyleProperty = BindableProperty.Create(nameof(InvalidStyle), typeof(Style), typeof(ValidationBehavior), null,
        propertyChanged: (bindable, _, _) => ((ValidationBehavior)bindable).UpdateStyle());

    VisualElement? view;

    public bool IsValid
    {
        get => (bool)GetValue(IsValidProperty);
        set => SetValue(IsValidProperty, value);
    }

    public ValidationFlags Flags
    {
        get => (ValidationFlags)GetValue(FlagsProperty);
        set => SetValue(FlagsProperty, value);
    }

    public Style? ValidStyle
    {
        get => (Style?)GetValue(ValidStyleProperty);
        set => SetValue(ValidStyleProperty, value);
    }

    public Style? InvalidStyle
    {
        get => (Style?)GetValue(InvalidStyleProperty);
        set => SetValue(InvalidStyleProperty, value);
    }

    /// <summary>Whether <paramref name="value"/> (the view's Text) is valid.</summary>
    protected abstract bool Validate(object? value);

    /// <summary>Validates a value handed down by a MultiValidationBehavior and keeps the result in IsValid.</summary>
    internal bool ValidateNested(object? value)
    {
        IsValid = Validate(value);
        return IsValid;
    }

    protected override void OnAttachedTo(VisualElement bindable)
    {
        base.OnAttachedTo(bindable);
        view = bindable;
        // No validation runs on attaching, and of the flags only ValidateOnValueChanged is
        // honoured here; the toolkit's behavior also validates on attaching, focusing and
        // unfocusing when those flags are set.
        view.PropertyChanged += OnViewPropertyChanged;
    }

    protected override void OnDetachingFrom(VisualElement bindable)
    {
        bindable.PropertyChanged -= OnViewPropertyChanged;
        view = null;
        base.OnDetachingFrom(bindable);
    }

    void OnViewPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == InputView.TextProperty.PropertyName && Flags.HasFlag(ValidationFlags.ValidateOnValueChanged))
        {
            IsValid = Validate((view as InputView)?.Text);
            UpdateStyle();
        }
    }

    void UpdateStyle()
    {
        if (view is null)
        {
            return;
        }

        var style = IsValid ? ValidStyle : InvalidStyle;
        if (style is not null)
        {
            view.Style = style;
        }
    }
}
