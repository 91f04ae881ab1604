/*
 * Base view for one answer choice: it holds the choice text and a read-only flag as bindable
 * properties, plus resource style names for unchecked, checked, correct and incorrect states. A
 * change to ReadOnly goes through OnReadOnlyChanged into the virtual SetStyles, which is empty
 * here, so derived views decide how to restyle.
 */
using Xamarin.Forms;
using Newtonsoft.Json;

namespace WELRODEX.Forms.Components
{
    /// <summary>
    /// With opt-in serialization, only the members marked JsonProperty (ReadOnly and ChoiceText)
    /// are written to JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class QuestionChoiceView : ContentView
    {
        public static readonly BindableProperty ReadOnlyProperty = BindableProperty.Create(
            propertyName: "ReadOnly",
            returnType: typeof(bool),
            declaringType: typeof(QuestionChoiceView),
            defaultValue: false,
            propertyChanged: OnReadOnlyChanged);
        /// <summary>
        /// Both are get-only with no backing value, so they report false unless a derived view
        /// overrides them.
        /// </summary>
        public virtual bool IsCorrect { get; }
        public virtual bool IsAnswered { get; }

        public virtual void Reset()
        {
        }

        [JsonProperty]
        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        /// <summary>
        /// This runs only when the value actually changes, so setting ReadOnly to its current value
        /// does not restyle.
        /// </summary>
        static void OnReadOnlyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((QuestionChoiceView)bindable).SetStyles();
        }

        public static readonly BindableProperty ChoiceTextProperty = BindableProperty.Create(
            propertyName: "ChoiceText",
            returnType: typeof(string),
            declaringType: typeof(QuestionChoiceView),
            defaultValue: "(No text defined for this choice");

        [JsonProperty]
        public string ChoiceText
        {
            get { return (string)GetValue(ChoiceTextProperty); }
            set { SetValue(ChoiceTextProperty, value); }
        }

        /// <summary>
        /// These are plain strings, not bindable, so changing one does not restyle the view by
        /// itself.
        /// </summary>
        public string DeselectedContainerStyleName { get; set; } = "QuestionChoiceUncheckedContainerStyle";
        public string DeselectedLabelStyleName { get; set; } = "QuestionChoiceUncheckedLabelStyle";
        public string SelectedContainerStyleName { get; set; } = "QuestionChoiceCheckedContainerStyle";
        public string SelectedLabelStyleName { get; set; } = "QuestionChoiceCheckedLabelStyle";
        public string CorrectContainerStyleName { get; set; } = "QuestionChoiceCorrectContainerStyle";
        public string CorrectLabelStyleName { get; set; } = "QuestionChoiceCorrectLabelStyle";
        public string IncorrectContainerStyleName { get; set; } = "QuestionChoiceIncorrectContainerStyle";
        public string IncorrectLabelStyleName { get; set; } = "QuestionChoiceIncorrectLabelStyle";

        protected virtual void SetStyles() { }
    }
}
