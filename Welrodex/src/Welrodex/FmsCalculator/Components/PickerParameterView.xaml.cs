/*
 * Shows a list of choices in a picker with a bindable title, passing each selection change to the
 * inherited OnValueChanged handler and copying the Enabled flag onto the picker and reset controls
 * when the view gets a parent.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace Welrodex.FmsCalculator.Components {

    public partial class PickerParameterView : ValueChoiceParameterView {
        private static readonly BindableProperty PickerTitleProperty = BindableProperty.Create(
            nameof(PickerTitle), typeof(string), typeof(PickerParameterView), string.Empty, BindingMode.OneWay);

        public PickerParameterView(string title, string description, List<ChoiceValue> choices) : base(title, description, choices) {
            // The context is set before InitializeComponent, so XAML bindings resolve against this
            // view's own properties.
            BindingContext = this;
            InitializeComponent();
        }

        public string PickerTitle {
            get => (string)GetValue(PickerTitleProperty);
            // Init-only, so the title can be set only during construction, as MakeCopy does.
            init => SetValue(PickerTitleProperty, value);
        }

        protected override void OnParentChanged() {
            base.OnParentChanged();
            // Enabled is applied here, on attachment, not in the constructor.
            ParameterPicker.IsEnabled = Enabled;
            ParameterReset.IsEnabled = Enabled;
        }

        private void OnPickerIndexChanged(object sender, EventArgs eventArgs) {
            OnValueChanged?.Invoke(this, eventArgs);
        }

        public override ParameterView MakeCopy() {
            // PickerTitle goes through the object initializer because it is init-only.
            return CopyBaseImmutableProperties(new PickerParameterView(Title, Description, ChoiceValues) { PickerTitle = PickerTitle });
        }
    }
}
