/*
 * Limits an Entry's text length by undoing any change that makes the text longer than MaxLength.
 */
using Xamarin.Forms;

namespace WELRODEX.Forms.Behaviors
{
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        /// <summary>
        /// If this stays at 0, any non-empty text is rejected.
        /// </summary>
        public int MaxLength { get; set; }
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }
        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }
        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var _lcEntry = (Entry)sender;
            if (_lcEntry.Text != null && _lcEntry.Text.Length > MaxLength)
            {
                // Unhooking before restoring stops the assignment from re-entering this handler.
                // For example, with MaxLength 5, "hello" becoming "hello!" is put back to "hello".
                _lcEntry.TextChanged -= OnEntryTextChanged;
                _lcEntry.Text = e.OldTextValue;
                _lcEntry.TextChanged += OnEntryTextChanged;
            }
        }
    }
}
