/*
 * A popup that shows one glossary entry by binding it to MainEntryView. The parameterless
 * constructor loads the layout without binding any entry, and the page has no back handler of its
 * own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Forms.Pages;
using WELRODEX.Forms.Components;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlossaryEntryPopUpPage : PopupPage
    {
        public GlossaryEntryPopUpPage()
        {
            InitializeComponent();
        }

        public GlossaryEntryPopUpPage(GlossaryEntry glossaryEntry)
        {
            // Load the XAML markup
            InitializeComponent();

            MainEntryView.BindingContext = glossaryEntry;
        }
    }
}
