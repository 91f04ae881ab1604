// Stand-in for XLabs.Forms.Mvvm (not served here): the base page of XLabs views, a plain ContentPage.
using Xamarin.Forms;

namespace XLabs.Forms.Mvvm
{
    public class BaseView : ContentPage
    {
    }
}
