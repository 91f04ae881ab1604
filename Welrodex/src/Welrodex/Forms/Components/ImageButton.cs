/*
 * Abstract tappable control that holds image, label, text colour and font settings as bindable
 * properties for a subclass's layout to bind to. The constructor makes the control its own binding
 * context and attaches a single tap recognizer that forwards to OnClickFire, which raises OnClick.
 * Setting ImagePath through the property also fills Source with the full file path resolved from
 * the relative one.
 */
using System;
using WELRODEX.Utilities;
using Xamarin.Forms;
using FileImageSource = Xamarin.Forms.FileImageSource;

namespace WELRODEX.Forms.Components
{
    public abstract class ImageButton : ContentView
    {
        /// <summary>
        /// Defaults: empty strings for path and label, no Source, default colour and font
        /// attributes, size 12, and the platform default font family.
        /// </summary>
        public static readonly BindableProperty ImagePathProperty =
            BindableProperty.Create(nameof(ImagePath), typeof(string), typeof(ImageButton), String.Empty);

        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(ImageButton), String.Empty, propertyChanged: OnLabelChanged);

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(FileImageSource), typeof(ImageButton), null, propertyChanged: OnSourceChanged);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ImageButton), Color.Default);

        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(ImageButton), default(FontAttributes));

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ImageButton), (double)12);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(ImageButton), Font.Default.FontFamily);

        public event EventHandler OnClick;

        protected ImageButton()
        {
            // Self-binding lets bindings without an explicit source resolve against this control's
            // own properties, such as Label or Source.
            BindingContext = this;

            var singleTap = new TapGestureRecognizer();
            singleTap.Tapped += OnClickFire;

            GestureRecognizers.Add(singleTap);
        }

        protected void OnClickFire(object sender, EventArgs args)
        {
            // The sender is the current binding context, which is this control unless a caller
            // replaces BindingContext.
            OnClick?.Invoke(BindingContext, args);
        }

        public string ImagePath
        {
            get { return (string) GetValue(ImagePathProperty); }
            set
            {
                // Only this CLR setter updates Source. A binding or a direct SetValue on
                // ImagePathProperty changes the path alone, because Xamarin.Forms bindings do not
                // go through this setter.
                SetValue(ImagePathProperty, value);
                SetValue(SourceProperty, WelrodexShared.RelativePathToFullPath(value));
            }
        }

        public string Label
        {
            get { return (string) GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        static void OnLabelChanged(BindableObject bindable, object oldValue, object newValue)
        {

            if (oldValue == newValue)
                return;

            if (newValue != null)
            {
                var button = (ImageButton)bindable;
            }

        }

        public FileImageSource Source
        {
            get { return (FileImageSource) GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        static void OnSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {

            if (oldValue == newValue)
                return;

            if (newValue != null)
            {
                var button = (ImageButton)bindable;
            }

        }


        public Color TextColor
        {
            get { return (Color) GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public FontAttributes FontAttributes
        {
            get { return (FontAttributes) GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }

        public double FontSize
        {
            get { return (double) GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public string FontFamily
        {
            get { return (string) GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }
    }
}
