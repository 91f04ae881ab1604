/*
 * Validates an Editor's text when editing completes, when the editor loses focus, or on demand
 * through TriggerChangeAndGetIsValid. Attaching stores the editor and its starting style. Each
 * check first clears ErrorText. A required field left empty is then marked invalid and can switch
 * to a dynamic error style; any other text is marked valid and gets the stored style back. IsValid
 * and ErrorText are read-only bindable properties, so views can bind to the result while only this
 * behavior sets them.
 */
using System;
using Xamarin.Forms;

namespace WELRODEX.Forms.Behaviors
{
    public class EditorValidator : Behavior<Editor>
    {
        /// <summary>
        /// Set in OnAttachedTo, so TriggerChangeAndGetIsValid must only be called after the
        /// behavior is attached.
        /// </summary>
        Editor bindable;
        public bool IsRequired { get; set; }
        public string FieldName { get; set; }

        /// <summary>
        /// Resource key applied through SetDynamicResource on failure; if it is null or empty, a
        /// failing field keeps its current style.
        /// </summary>
        public string DynamicErrorStyle { get; set; }

        static readonly BindablePropertyKey ErrorTextPropertyKey = BindableProperty.CreateReadOnly("ErrorText", typeof(string), typeof(EditorValidator), string.Empty);
        public static readonly BindableProperty ErrorTextProperty = ErrorTextPropertyKey.BindableProperty;

        static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(EditorValidator), true);
        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public string ErrorText {
            get { return (string)GetValue(ErrorTextProperty); }
            private set { SetValue(ErrorTextPropertyKey, value); }
        }

        public bool IsValid {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidPropertyKey, value); }
        }

        /// <summary>
        /// Captured once at attach time and reassigned on every valid check, which undoes any error
        /// style applied earlier.
        /// </summary>
        Style originalStyle;

        protected override void OnAttachedTo(Editor bindable)
        {
            this.bindable = bindable;
            this.bindable.Completed += HandleCompleted;
            this.bindable.Unfocused += HandleUnfocused;

            originalStyle = bindable.Style;
        }

        /// <summary>
        /// Runs the same check against the editor's current Text, for callers such as a submit
        /// action that need a result without waiting for a focus or completion event.
        /// </summary>
        public bool TriggerChangeAndGetIsValid()
        {
            this.ExecuteHandleTextChanged(bindable, bindable.Text);
            return IsValid;
        }

        private void HandleUnfocused(object sender, FocusEventArgs e)
        {
            var entry = sender as Editor;
            this.ExecuteHandleTextChanged(entry, entry.Text);
        }

        private void HandleCompleted(object sender, EventArgs e)
        {
            var entry = sender as Editor;
            this.ExecuteHandleTextChanged(entry, entry.Text);
        }

        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            Editor entry = sender as Editor;
            ExecuteHandleTextChanged(entry, e.NewTextValue);
        }

        void ExecuteHandleTextChanged(Editor entry, string newTextValue)
        {
            ErrorText = string.Empty;

            // Example: with IsRequired true, FieldName "Notes" and empty text, ErrorText becomes
            // "Notes is required." and IsValid becomes false. Whitespace-only text passes, because
            // only null or empty counts as missing.
            if (IsRequired && string.IsNullOrEmpty(newTextValue))
            {
                ErrorText += (FieldName + " is required.");
                IsValid = false;

                if(!string.IsNullOrEmpty(this.DynamicErrorStyle))
                {
                    entry.SetDynamicResource(VisualElement.StyleProperty, DynamicErrorStyle);
                }
                return;
            }

            entry.Text = newTextValue;
            ErrorText = string.Empty;
            IsValid = true;
            entry.Style = originalStyle;
        }

        protected override void OnDetachingFrom(Editor bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
            bindable.Completed -= HandleCompleted;
            bindable.Unfocused -= HandleUnfocused;
        }
    }
}
