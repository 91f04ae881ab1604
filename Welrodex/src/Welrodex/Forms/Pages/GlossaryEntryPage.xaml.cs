/*
 * A page that shows one glossary entry by binding it to MainEntryView, and pops itself off the
 * navigation stack when its back button is tapped.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlossaryEntryPage : BackgroundImagePage
    {
        public GlossaryEntryPage(GlossaryEntry glossaryEntry)
        {
            // Load the XAML markup
            InitializeComponent();

            MainEntryView.BindingContext = glossaryEntry;
        }

        public async void OnBackButtonTapped(object sender, EventArgs args)
        {
            await this.Navigation.PopAsync();
        }
    }
}
