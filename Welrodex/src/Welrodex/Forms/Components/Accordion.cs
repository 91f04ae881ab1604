// A scrolling list of rows made from ItemTemplate (LinkView rows by default), whose AccordionCellView rows expand in place and report their selection.
using System.Collections;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class Accordion : ContentView
    {
        /// <summary>
        /// Changing either the source or the template rebuilds every row from scratch.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Accordion), null,
            propertyChanged: (bindable, oldValue, newValue) => ((Accordion)bindable).CreateRows());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Accordion), null,
            propertyChanged: (bindable, oldValue, newValue) => ((Accordion)bindable).CreateRows());
        /// <summary>
        /// Two-way, so a binding receives the item that TriggerItemSelected stores.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Accordion), null, BindingMode.TwoWay);
        /// <summary>
        /// Separator changes are reapplied to the existing rows without rebuilding them.
        /// </summary>
        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(Accordion), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((Accordion)bindable).ApplySeparators());
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(Accordion), SeparatorVisibility.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((Accordion)bindable).ApplySeparators());

        private readonly StackLayout _rows = new StackLayout { Spacing = 0 };
        private readonly ScrollView _scroller;

        public event System.EventHandler<AccordionCellViewSelectionArgs> ItemSelected;

        /// <summary>
        /// Links nested accordions so a size change can bubble up through
        /// AdjustSizeForContentAndBubble.
        /// </summary>
        public Accordion ParentAccordion { get; set; }

        /// <summary>
        /// The cell that hosts this accordion; AdjustSizeForContentAndBubble sets its height to
        /// this accordion's content height.
        /// </summary>
        public AccordionCellView ContainerCell { get; set; }

        public Accordion()
        {
            _scroller = new ScrollView { Content = _rows };
            Content = _scroller;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public Color SeparatorColor
        {
            get { return (Color)GetValue(SeparatorColorProperty); }
            set { SetValue(SeparatorColorProperty, value); }
        }

        public SeparatorVisibility SeparatorVisibility
        {
            get { return (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); }
            set { SetValue(SeparatorVisibilityProperty, value); }
        }

        /// <summary>
        /// Measures the rows at the current width, or with no width limit before layout has given
        /// one, and returns the requested height of the rows alone.
        /// </summary>
        public double ContentSize => _rows.Measure(Width > 0 ? Width : double.PositiveInfinity, double.PositiveInfinity).Request.Height;

        public void TriggerItemSelected(object sender, AccordionCellViewSelectionArgs args)
        {
            // SelectedItem is set before ItemSelected is raised, so handlers already read the new
            // selection.
            SelectedItem = args.Context;
            ItemSelected?.Invoke(this, args);
        }

        public async Task AdjustSizeForContentAndBubble()
        {
            // Only an accordion hosted in a cell resizes itself; a top-level one just passes the
            // call on to its parent.
            if (ContainerCell != null)
            {
                HeightRequest = ContentSize;
                ContainerCell.SetHeight(HeightRequest);
            }
            // Yields once before bubbling, so the parent resizes in a later continuation.
            await Task.Yield();
            // The self check stops an accordion that is its own parent from calling itself without
            // end.
            if (ParentAccordion != null && ParentAccordion != this)
            {
                await ParentAccordion.AdjustSizeForContentAndBubble();
            }
        }

        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
        {
            return _scroller.ScrollToAsync(element, position, animated);
        }

        private void CreateRows()
        {
            // Old rows are dropped even when the new source is null, which leaves the accordion
            // empty.
            _rows.Children.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            // Without a template, each item gets a LinkView row.
            var itemTemplate = ItemTemplate ?? new DataTemplate(typeof(LinkView));
            foreach (var item in ItemsSource)
            {
                // A selector picks a template for each item separately.
                var template = itemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : itemTemplate;
                var content = template.CreateContent();
                // A ViewCell template contributes its View; any other content has to be a View, or
                // the cast throws.
                var row = content is ViewCell cell ? cell.View : (View)content;
                row.BindingContext = item;
                // Only AccordionCellView rows are wired for selection and separators; other rows
                // are added as they are.
                if (row is AccordionCellView cellView)
                {
                    cellView.Owner = this;
                    cellView.ParentAccordion = this;
                    cellView.OnSelection += (sender, args) =>
                    {
                        // The cast expects the cell to raise OnSelection with
                        // AccordionCellViewSelectionArgs; the sender is stored as CellView before
                        // the selection bubbles up.
                        var selection = (AccordionCellViewSelectionArgs)args;
                        selection.CellView = (View)sender;
                        TriggerItemSelected(sender, selection);
                    };
                }
                _rows.Children.Add(row);
            }
            // Applied once all rows exist, so the new rows pick up the current separator settings.
            ApplySeparators();
        }

        private void ApplySeparators()
        {
            foreach (var row in _rows.Children)
            {
                if (row is AccordionCellView cellView)
                {
                    cellView.SeparatorColor = SeparatorColor;
                    // Default and every visibility other than None show separators.
                    cellView.SeparatorIsVisible = SeparatorVisibility != SeparatorVisibility.None;
                }
            }
        }
    }
}
