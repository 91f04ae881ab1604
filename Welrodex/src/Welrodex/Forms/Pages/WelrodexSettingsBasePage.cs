// The app's content page base under its older name, still the declared type of pages such as InstructionsPage.
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public class WelrodexSettingsBasePage : ContentPage
    {
    }
}
