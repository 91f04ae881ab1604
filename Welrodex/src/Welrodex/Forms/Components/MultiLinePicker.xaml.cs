/*
 * Picker that shows its choice as wrapped, multi-line text. A hidden Picker holds the items and
 * the selection, while a disabled editor displays the chosen text and sends taps to the picker.
 * Each selection copies the item text into the editor and raises SelectedIndexChanged. After a
 * yield and a short delay, HeightRequest is reset from the editor's height, so the layout follows
 * the wrapped text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Components
{
    public partial class MultiLinePicker : StackLayout
    {
        public event EventHandler SelectedIndexChanged;

        public MultiLinePicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reading returns the editor's displayed text. Writing null clears the selection; writing
        /// another value selects the matching item and falls back to index 0 when the list is null,
        /// empty or lacks the value; with items ["A","B"], "B" selects 1 and "C" selects 0.
        /// </summary>
        public string SelectedItem
        {
            get { return MainEditor.Text; }
            set
            {
                MainPicker.SelectedIndex = value == null ? -1 :
                    ((MainPicker.ItemsSource != null) && (MainPicker.ItemsSource.Count > 0) && (MainPicker.ItemsSource.IndexOf(value) >= 0))
                    ? MainPicker.ItemsSource.IndexOf(value) : 0;
            }
        }


        void EditorTapped(object sender, EventArgs e)
        {
            if (!IsEnabled) { return; }
            MainPicker.Focus();
        }

        async void PickerSelectedIndexChanged(object sender, EventArgs e)
        {
            Picker _lcPicker = (Picker)sender;
            MainEditor.Text = _lcPicker.SelectedItem?.ToString() ?? string.Empty;
            SelectedIndexChanged?.Invoke(sender, e);
            // The height is read only after yielding, so the editor has time to re-measure the new
            // text.
            await Task.Yield();
            //give the UI thread some time to update
            await Task.Delay(1);
            HeightRequest = MainEditor.Height;
        }

        protected async override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            await Task.Yield();
            await Task.Delay(1);
            HeightRequest = MainEditor.Height;
        }

        public async Task RefreshValueLayout()
        {
            // Turning visibility off and on forces the editor to lay out again before its height
            // is read.
            MainEditor.IsVisible = false;
            MainEditor.IsVisible = true;
            await Task.Yield();
            //give the UI thread some time to update
            await Task.Delay(1);
            HeightRequest = MainEditor.Height;

        }

        public void Focus()
        {
            if (!IsEnabled) { return; }
            MainPicker.Focus();
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            propertyName: "ItemsSource",
            returnType: typeof(IList),
            declaringType: typeof(MultiLinePicker),
            defaultValue: new List<string>(),
            propertyChanged: ItemSourceChanged);

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }


        static void ItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value is ignored, so the inner picker keeps its previous items.
            if (newValue == null || newValue == oldValue) { return; }
            MultiLinePicker _lcMainPicker = (MultiLinePicker)bindable;
            _lcMainPicker.MainPicker.ItemsSource =  (IList)newValue;
        }
    }
}
