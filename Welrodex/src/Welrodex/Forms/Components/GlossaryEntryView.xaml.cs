/*
 * Shows one glossary entry held as its binding context, and passes back-button taps to
 * OnBackButtonTap subscribers with that entry as sender.
 */
using System;
using WELRODEX.Data.Models;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public partial class GlossaryEntryView : ContentView
    {
        public event EventHandler OnBackButtonTap;

        public bool BackButtonIsVisible
        {
            get { return BackButton.IsVisible; }
            set { BackButton.IsVisible = value; }
        }

        public GlossaryEntryView()
        {
            InitializeComponent();
        }

        public GlossaryEntryView(GlossaryEntry entry) : this()
        {
            BindingContext = entry;
        }

        public void OnBackButtonTapped(object sender, EventArgs args)
        {
            // The cast throws if BindingContext holds something other than a GlossaryEntry; a null
            // context passes through as a null sender.
            OnBackButtonTap?.Invoke((GlossaryEntry)BindingContext, args);
        }
    }
}
