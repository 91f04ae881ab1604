// Validates an Entry when editing completes, when it loses focus, or on demand: a required field must not be empty and a confirming field must match MatchingEntry.
using System;
using Xamarin.Forms;

namespace WELRODEX.Forms.Behaviors
{
    public class EntryValidator : Behavior<Entry>
    {
        private Entry _entry;

        public bool IsRequired { get; set; }

        public string FieldName { get; set; }

        public Entry MatchingEntry { get; set; }

        public bool IsValid { get; private set; } = true;

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            _entry = bindable;
            _entry.Completed += OnEntryChanged;
            _entry.Unfocused += OnEntryChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.Completed -= OnEntryChanged;
            bindable.Unfocused -= OnEntryChanged;
            base.OnDetachingFrom(bindable);
        }

        public bool TriggerChangeAndGetIsValid()
        {
            Validate();
            return IsValid;
        }

        private void OnEntryChanged(object sender, EventArgs e)
        {
            Validate();
        }

        private void Validate()
        {
            IsValid = !(IsRequired && string.IsNullOrEmpty(_entry.Text))
                && (MatchingEntry == null || string.Equals(_entry.Text, MatchingEntry.Text));
        }
    }
}
