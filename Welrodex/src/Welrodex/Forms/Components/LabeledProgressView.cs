// A progress bar labelled with its percentage, which offers a cancel mark while IsCancelEnabled.
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    /// <summary>
    /// Stacks a progress bar, a centred label with the rounded percentage and a hidden cross label.
    /// Each bindable property's change callback pushes the new value straight onto a child or onto
    /// the view itself. Progress flows through ShowProgress, which feeds the bar and then the
    /// label, so the constructor calls it once to show 0% before any value is bound.
    /// </summary>
    public class LabeledProgressView : ContentView
    {
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(LabeledProgressView), 0.0,
            propertyChanged: (bindable, oldValue, newValue) => ((LabeledProgressView)bindable).ShowProgress());
        public static readonly BindableProperty RingSizeProperty = BindableProperty.Create(nameof(RingSize), typeof(double), typeof(LabeledProgressView), -1.0,
            propertyChanged: (bindable, oldValue, newValue) => ((LabeledProgressView)bindable).WidthRequest = (double)newValue);
        public static readonly BindableProperty IsCancelEnabledProperty = BindableProperty.Create(nameof(IsCancelEnabled), typeof(bool), typeof(LabeledProgressView), false,
            propertyChanged: (bindable, oldValue, newValue) => ((LabeledProgressView)bindable)._cancelMark.IsVisible = (bool)newValue);
        public static readonly BindableProperty ProgressRelativeLayoutPaddingProperty = BindableProperty.Create(nameof(ProgressRelativeLayoutPadding), typeof(Thickness), typeof(LabeledProgressView), default(Thickness),
            propertyChanged: (bindable, oldValue, newValue) => ((LabeledProgressView)bindable).Padding = (Thickness)newValue);

        private readonly ProgressBar _bar = new ProgressBar();
        private readonly Label _percentage = new Label { HorizontalTextAlignment = TextAlignment.Center };
        /// <summary>
        /// Starts hidden, matching the false default of IsCancelEnabled, whose callback only runs
        /// when the value changes.
        /// </summary>
        private readonly Label _cancelMark = new Label { Text = "✕", HorizontalTextAlignment = TextAlignment.Center, IsVisible = false };

        public LabeledProgressView()
        {
            // Child order fixes the layout top to bottom: bar, percentage, cancel mark.
            Content = new StackLayout { Spacing = 2, Children = { _bar, _percentage, _cancelMark } };
            ShowProgress();
        }

        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        public double RingSize
        {
            get { return (double)GetValue(RingSizeProperty); }
            set { SetValue(RingSizeProperty, value); }
        }

        public bool IsCancelEnabled
        {
            get { return (bool)GetValue(IsCancelEnabledProperty); }
            set { SetValue(IsCancelEnabledProperty, value); }
        }

        public Thickness ProgressRelativeLayoutPadding
        {
            get { return (Thickness)GetValue(ProgressRelativeLayoutPaddingProperty); }
            set { SetValue(ProgressRelativeLayoutPaddingProperty, value); }
        }

        private void ShowProgress()
        {
            _bar.Progress = Progress;
            // Formats from the bar's own value, so the label always matches what the bar shows.
            // For example, 0.456 gives 45.6, rounded to 46%.
            _percentage.Text = $"{System.Math.Round(_bar.Progress * 100)}%";
        }
    }
}
