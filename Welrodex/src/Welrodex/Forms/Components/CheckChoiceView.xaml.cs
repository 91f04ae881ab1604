/*
 * One tick-box answer for a quiz question, graded against a semicolon-separated list of correct
 * letters. Taps toggle Checked, and the Checked change handler restyles the icon, label and frame
 * and raises OnToggle while the choice is editable. With GradeImmediately, the first tap also
 * locks the choice and raises OnCorrectAnswer or OnInCorrectAnswer, after which the styles show
 * correct or incorrect. Only members marked JsonProperty are serialized, so the letter, the
 * correct values, the grading mode and the checked state survive a round trip.
 */
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class CheckChoiceView : QuestionChoiceView
    {
        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create(
                propertyName: "Checked",
                returnType: typeof(bool),
                declaringType: typeof(CheckChoiceView),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnCheckedChanged);

        /// <summary>
        /// The default icon is computed once, when the type is initialized, as the unchecked image.
        /// </summary>
        public static readonly BindableProperty CheckedImageSourceProperty =
           BindableProperty.Create(
               propertyName: "CheckedImageSource",
               returnType: typeof(FileImageSource),
               declaringType: typeof(CheckChoiceView),
               defaultValue: new FileImageSource { File = WelrodexShared.RelativePathToFullPath(DynamicStyles.QuestionChoiceUnCheckedIconImage, false) },
               defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Set by the first tap that gets past the ReadOnly check; with GradeImmediately on, it
        /// blocks any further toggling.
        /// </summary>
        private bool _hasBeenAnswered;

        public event EventHandler<ChoiceCheckEventArgs> OnToggle;

        [JsonProperty]
        public string LetterValue { get; set; }

        [JsonProperty]
        public string CorrectValue { get; set; }

        [JsonProperty]
        public bool GradeImmediately { get; set; }

        public EventHandler OnCorrectAnswer { get; set; }

        public EventHandler OnInCorrectAnswer { get; set; }

        public CheckChoiceView()
        {
            InitializeComponent();
            {
                // Binding to itself lets the XAML read properties such as CheckedImageSource from
                // this view.
                BindingContext = this;

                SetStyles();

                //Gesture
                var tGesture = new TapGestureRecognizer();

                tGesture.Tapped += (object sender, EventArgs args) =>
                {
                    if (ReadOnly)
                        return;

                    // Example with GradeImmediately on: the first tap checks the box, and the
                    // Checked handler fires OnToggle while the choice is still editable; then
                    // ReadOnly is set and the grade event fires, so a second tap returns early.
                    // With it off, every tap only toggles.
                    if (!_hasBeenAnswered || GradeImmediately == false)
                    {
                        Checked = !Checked;

                        if (GradeImmediately == true && !ReadOnly)
                        {
                            ReadOnly = true;
                            if (IsCorrect)
                            {
                                OnCorrectAnswer?.Invoke(this, new EventArgs());
                            }
                            else
                            {
                                OnInCorrectAnswer?.Invoke(this, new EventArgs());
                            }
                        }
                    }

                    _hasBeenAnswered = true;
                };

                GestureRecognizers.Add(tGesture);
            }
        }

        /// <summary>
        /// An unticked choice counts as unanswered even when leaving it unticked is the correct
        /// answer.
        /// </summary>
        public override bool IsAnswered
        {
            get
            {
                return Checked;
            }
        }

        public override bool IsCorrect
        {
            get
            {
                // Correct means the tick matches the key: ticked and listed, or unticked and not
                // listed. Example: with CorrectValue "A;C", a choice with LetterValue "B" left
                // unticked is correct.
                return (Checked && HasCorrectAnswer) || (!Checked && !HasCorrectAnswer);
            }
        }

        public bool HasCorrectAnswer
        {
            get
            {
                // Split entries are compared exactly, so "A; C" yields " C", which does not match
                // "C".
                return (!string.IsNullOrEmpty(LetterValue) &&
                    !string.IsNullOrEmpty(CorrectValue) &&
                    new List<string>(CorrectValue.Split(';')).Contains(LetterValue));
            }
        }

        public override void Reset()
        {
            base.Reset();
            Checked = false;
        }

        [JsonProperty]
        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        private static void OnCheckedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null && newValue != oldValue)
            {
                try
                {
                    var instance = (CheckChoiceView)bindable;

                    instance.SetStyles();
                    
                    if (!instance.ReadOnly)
                    {
                        // OnToggle is suppressed while read-only, so changing Checked from code on
                        // a locked choice raises no toggle.
                        instance.OnToggle?.Invoke(bindable, new ChoiceCheckEventArgs((bool)newValue));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void SetStyles()
        {
            SetStyles(Checked);
        }

        private void SetStyles(bool isChecked)
        {
            try
            {
                // Three states: unticked uses the deselected look, ticked and editable uses the
                // selected look, and ticked and read-only uses the correct or incorrect look
                // chosen by IsCorrect. An unticked read-only choice stays deselected.
                var image = isChecked ?
                    (ReadOnly ? (IsCorrect ? DynamicStyles.QuestionChoiceCorrectIconImage : DynamicStyles.QuestionChoiceIncorrectIconImage) : DynamicStyles.QuestionChoiceCheckedIconImage) :
                    DynamicStyles.QuestionChoiceUnCheckedIconImage;

                CheckedImageSource = new FileImageSource()
                {
                    File = WelrodexShared.RelativePathToFullPath(image, false)
                };

                //Label
                {
                    // A missing resource key throws, and the exception is swallowed, leaving the
                    // remaining styles unapplied.
                    TextLabel.Style = App.Instance.Resources[isChecked ?
                                                                            (ReadOnly ? (IsCorrect ? CorrectLabelStyleName : IncorrectLabelStyleName) : SelectedLabelStyleName) :
                                                                            DeselectedLabelStyleName] as Style;
                }

                //Frame
                {
                    MainContainer.Style = App.Instance.Resources[isChecked ?
                                                                                (ReadOnly ? (IsCorrect ? CorrectContainerStyleName : IncorrectContainerStyleName) : SelectedContainerStyleName) :
                                                                                DeselectedContainerStyleName] as Style;
                }
            }
            catch (Exception)
            {
            }
        }

        public FileImageSource CheckedImageSource
        {
            get { return (FileImageSource)GetValue(CheckedImageSourceProperty); }
            set { SetValue(CheckedImageSourceProperty, value); }
        }
    }

    /// <summary>
    /// Carries the new Checked value to OnToggle subscribers.
    /// </summary>
    public class ChoiceCheckEventArgs : EventArgs
    {
        public bool Selected { get; private set; }

        public ChoiceCheckEventArgs(bool selected)
        {
            this.Selected = selected;
        }
    }
}
