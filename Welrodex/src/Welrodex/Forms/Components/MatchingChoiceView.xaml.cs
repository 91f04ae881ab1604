/*
 * One matching answer for a quiz question: the user picks an item from a picker, and the choice is
 * correct when it equals CorrectAnswer exactly. Selections are stored in SavedAnswer and reported
 * through OnMatchSelection together with the previous choice, unless events are suspended. Setting
 * Choices fills the picker and reselects the saved answer, so a serialized answer reappears once
 * its items are restored. The styles only tell editable choices apart from graded read-only ones.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;
using WELRODEX.Utilities;

namespace WELRODEX.Forms.Components
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class MatchingChoiceView : QuestionChoiceView
    {
        public static readonly BindableProperty ChoicesProperty =
            BindableProperty.Create(
                propertyName: "Choices",
                returnType: typeof(ObservableCollection<string>),
                declaringType: typeof(MatchingChoiceView),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (BindableObject bindable, object oldValue, object newValue) =>
                {
                    // Reapplies SavedAnswer after swapping in the new items, so a restored answer
                    // is selected in the new list; exceptions such as a bad cast are swallowed.
                    if (newValue != null && newValue != oldValue)
                    {
                        try
                        {
                            var instance = (MatchingChoiceView)bindable;

                            instance.MainPicker.ItemsSource = (ObservableCollection<string>)newValue;
                            instance.SelectedAnswer = instance.SavedAnswer;
                        }
                        catch (Exception)
                        {
                        }
                    }
                });

        private string _savedAnwer;
        public event EventHandler<MatchSelectionEventArgs> OnMatchSelection;

        public MatchingChoiceView()
        {
            InitializeComponent();
            BindingContext = this;

            SetStyles();

            //Gesture
            var tGesture = new TapGestureRecognizer();

            // A tap anywhere on the choice focuses the picker, which opens it without the user
            // hitting the picker itself.
            tGesture.Tapped += (object sender, EventArgs args) =>
            {
                MainPicker.Focus();
            };

            GestureRecognizers.Add(tGesture);

            //Update Android width
            if (WelrodexShared.IsAndroid)
            {
                // On Android the picker width is fixed at 100 on phones and 200 on other idioms.
                MainPicker.WidthRequest = Device.Idiom == TargetIdiom.Phone ? 100 : 200;
            }
        }

        public override bool IsAnswered
        {
            get
            {
                // Read-only choices count as answered even when nothing is selected.
                return ReadOnly || (!string.IsNullOrEmpty(SelectedAnswer));
            }
        }

        public override bool IsCorrect
        {
            get
            {
                // Uses an ordinal, case-sensitive comparison, and a null or empty selection is
                // never correct.
                return (!string.IsNullOrEmpty(SelectedAnswer) && !string.IsNullOrEmpty(CorrectAnswer) && CorrectAnswer.Equals(SelectedAnswer));
            }
        }

        public override void Reset()
        {
            base.Reset();
            SelectedAnswer = null;
        }

        [JsonProperty]
        public string CorrectAnswer { get; set; }

        public string SelectedAnswer
        {
            get
            {
                return MainPicker.SelectedItem?.ToString();
            }
            set
            {
                // Skips the assignment when the picker already holds an equal item; assigning null
                // clears the selection.
                if (MainPicker.SelectedItem == null || !MainPicker.SelectedItem.Equals(value))
                {
                    MainPicker.SelectedItem = value;
                }
            }
        }

        /// <summary>
        /// When true, selection changes still update SavedAnswer but raise no event and leave the
        /// previous choice untouched.
        /// </summary>
        public bool SuspendSelectionChangeEvent { get; set; }

        [JsonProperty]
        private string _previousSelectedAnswer { get; set; }

        [JsonProperty]
        private string SavedAnswer
        {
            get
            {
                return _savedAnwer;
            }
            set
            {
                _savedAnwer = value;
            }
        }

        public async Task RefreshPickerLayout()
        {
            await MainPicker.RefreshValueLayout();
        }

        private void OnSelectionChange(object sender, EventArgs e)
        {
            // Saved first so that the serialized state follows the picker even while events are
            // suspended or the selection is cleared.
            SavedAnswer = ((Picker)sender).SelectedItem?.ToString();

            if (SuspendSelectionChangeEvent || SavedAnswer == null)
                return;

            // Example: picking X then Y raises (X, null) and then (Y, X); if Z is picked while
            // events are suspended, a later pick of W raises (W, Y).
            OnMatchSelection?.Invoke(this, new MatchSelectionEventArgs(SavedAnswer, _previousSelectedAnswer));

            _previousSelectedAnswer = SavedAnswer;
        }

        [JsonProperty]
        public ObservableCollection<string> Choices
        {
            get { return (ObservableCollection<string>)GetValue(ChoicesProperty); }
            set { SetValue(ChoicesProperty, value); }
        }

        protected override void SetStyles()
        {
            try
            {
                //Label
                {
                    // There is no selected look here: editable choices stay deselected, and
                    // read-only ones show correct or incorrect according to IsCorrect.
                    TextLabel.Style = App.Instance.Resources[ReadOnly ?
                                                                        IsCorrect ? CorrectLabelStyleName : IncorrectLabelStyleName :
                                                                        DeselectedLabelStyleName] as Style;
                }

                //Frame
                {
                    MainContainer.Style = App.Instance.Resources[ReadOnly ?
                                                                        (IsCorrect ? CorrectContainerStyleName : IncorrectContainerStyleName) :
                                                                        DeselectedContainerStyleName] as Style;
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Carries the newly selected choice and the choice last reported before it.
    /// </summary>
    public class MatchSelectionEventArgs : EventArgs
    {
        public string SelectedChoice { get; private set; }

        public string PreviousChoice { get; private set; }

        public MatchSelectionEventArgs(string selectedChoice, string previousChoice)
        {
            this.SelectedChoice = selectedChoice;
            this.PreviousChoice = previousChoice;
        }
    }
}
