// A picker whose text has inner padding (applied by the platform renderer).
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class WelrodexPicker : Picker
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(WelrodexPicker), default(Thickness));

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
    }
}
