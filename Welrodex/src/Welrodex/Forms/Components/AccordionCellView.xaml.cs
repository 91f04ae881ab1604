/*
 * A row view for accordion lists that, depending on the context's IsExpandable at binding time,
 * either raises a selection event or expands to show content supplied by its binding context.
 * Subclasses provide the tap area, the expanded StackLayout and the separator. On first expansion
 * the row shows a spinner, asks the context for its content using Owner, caches that content and
 * listens for its size changes. Each size change resizes the expanded area, asks ParentAccordion
 * to re-fit and bubble up, and scrolls Owner to this row. Selection only changes the background
 * colour, animated from the current colour.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using WELRODEX.Extensions;

namespace WELRODEX.Forms.Components
{
    public partial class AccordionCellView : ContentView
    {
        /// <summary>
        /// Used twice: as the placeholder height of the expanded area while content loads, and as
        /// the cut-off in the size handler, where a reported height from 0 to 20 inclusive is
        /// ignored and the placeholder stays.
        /// </summary>
        public static readonly int MINIMUN_EXPANDABLE_CONTENT_HEIGHT = 20;

        /// <summary>
        /// Fires when the cell is selected by tap.
        /// </summary>
        public event EventHandler OnSelection;

        /// <summary>
        /// The active Accordion Parent
        /// </summary>
        public Accordion ParentAccordion { get; set; }

        /// <summary>
        /// The nearest Accordion ancestor, possibly not the active Accordion.
        /// </summary>
        public Accordion Owner { get; set; }

        /// <summary>
        /// False while nothing is bound, so callers can ask before a context exists.
        /// </summary>
        public bool IsExpandable
        {
            get
            {
                if (Context == null)
                {
                    return false;
                }

                return Context.IsExpandable;
            }
        }

        /// <summary>
        /// Hard cast: a BindingContext that does not implement IAccordionCellBindingContext throws
        /// InvalidCastException on access, while a null one gives null.
        /// </summary>
        protected IAccordionCellBindingContext Context => (IAccordionCellBindingContext)BindingContext;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Recognizers go on the subclass's trigger area, or on the whole content when it has
            // none. Clearing them first keeps a rebinding from stacking a second tap handler.
            var recognizeMe = this.ExpandTriggerArea ?? this.Content;

            recognizeMe?.GestureRecognizers.Clear();

            if (this.Content == null)
            {
                return;
            }

            Command expandCommand;
            // The command is fixed here, so a context whose IsExpandable changes later keeps its
            // old tap behaviour until the next binding change.
            if (Context != null && Context.IsExpandable)
            {
                expandCommand = new Command(this.ToggleExpand);
            }
            else
            {
                expandCommand = new Command(this.DoClick);
            }

			recognizeMe?.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = expandCommand
            });
        }

        #pragma warning disable IDE1006
        /// <summary>
        /// Only Context is filled in the selection args; CellView stays null.
        /// </summary>
        protected void DoClick()
        #pragma warning restore IDE1006
        {
            OnSelection?.Invoke(this, new AccordionCellViewSelectionArgs() { Context = this.BindingContext });
        }


        private ActivityIndicator LoadingIndicator { get; set; }

        /// <summary>
        /// Collapsing shrinks the area to 0, waits for a layout turn and then hides it, so the
        /// parent accordion re-fits against the collapsed size. Expanding clears earlier children
        /// before adding anything, because the cached content view would otherwise be placed in the
        /// layout twice.
        /// </summary>
        private async void ToggleExpand()
        {
            if (Context.IsExpanded)
            {
                Context.IsExpanded = false;
                await this.SetIsSelected(false);
                ExpandedLayout.HeightRequest = 0;
                await Task.Yield();
                await Task.Delay(1);
                ExpandedLayout.IsVisible = false;
                await Task.Yield();
                if (ParentAccordion != null)
                {
                    await ParentAccordion.AdjustSizeForContentAndBubble();
                }
            }
            else
            {
                Context.IsExpanded = true;
                // The highlight set here is cleared again in the size handler once the content
                // reports a usable height, so it marks the loading phase.
                await this.SetIsSelected(true);
                ExpandedLayout.Children.Clear();
                ExpandedLayout.IsVisible = true;

                if (_ownerExpandedContent == null)
                {
                    // Show an activity indicator until data loads into the component.
                    LoadingIndicator = new ActivityIndicator() { IsRunning = true, Color = Color.White };
                    this.SetHeight(MINIMUN_EXPANDABLE_CONTENT_HEIGHT);
                    await Task.Yield();
                    this.ExpandedLayout.Children.Add(LoadingIndicator);
                    await Task.Yield();

                    this.SetHeight(LoadingIndicator.Height);
                    // Let the Accordion have a chance to adjust things.
                    if (ParentAccordion != null)
                    {
                        await ParentAccordion.AdjustSizeForContentAndBubble();
                    }

                    await Task.Yield();
                    await Task.Delay(1);

                    // Content is fetched only once per view and kept in _ownerExpandedContent for
                    // later expansions, so the SizeChanged handler below is attached only once.
                    _ownerExpandedContent = await this.Context.GetExpandedContent(this.Owner);

                    _ownerExpandedContent.SizeChanged += this.OnExpandedContentSizeChanged;

                    // Allow the Expanded Layout to take on these properties.
                    if (_ownerExpandedContent.GetType() == typeof(Accordion))
					{
						((Accordion)_ownerExpandedContent).ItemSelected += (o, a) => 
						{
							Owner?.TriggerItemSelected(o, a);
						};
                        ((Accordion)_ownerExpandedContent).ParentAccordion = this.ParentAccordion;
                        ((Accordion)_ownerExpandedContent).ContainerCell = this;
                    }

                    this.ExpandedLayout.Children.Add(_ownerExpandedContent);


                }
                else
                {
                    // This section is used if we already have items like a CollectionView in existance.
                    // This allows us to show the correct information when a view is returned from being hidden.
                    this.ExpandedLayout.Children.Add(_ownerExpandedContent);
                    // Re-adding a view that already has its size may raise no SizeChanged, so the
                    // handler is called directly to restore the height.
                    await this.OnExpandedContentSizeChanged(_ownerExpandedContent);
                }

                await Task.Yield();
            }
        }
        /// <summary>
        /// Update the size of the expanded view and let the owning list know.
        /// </summary>
        /// <returns>The size change.</returns>
        /// <param name="sender">Sender.</param>
        private async void OnExpandedContentSizeChanged(object sender, EventArgs e)
        {
            await this.OnExpandedContentSizeChanged(sender);
        }

        /// <summary>
        /// Update the size of the expanded view and let the owning list know.
        /// </summary>
        /// <returns>The size change.</returns>
        /// <param name="sender">Sender.</param>
        private async Task OnExpandedContentSizeChanged(object sender)
        {
            double contentHeight;
            // A nested Accordion reports its own ContentSize. Any other view takes the largest of
            // its laid-out Height, its HeightRequest and, for a ScrollView, its content height;
            // the cast fails for other views and the catch leaves -1. Example: a StackLayout laid
            // out at 180 with no HeightRequest gives max(180, -1, -1) = 180.
            if (sender.GetType() == typeof(Accordion))
            {
                contentHeight = ((Accordion)sender).ContentSize;
            }
            else
            {
                var stackSize = 0.0;
                var heightRequest = ((VisualElement)((View)sender)).HeightRequest;
                var viewContentSize = -1.0;
                stackSize = ((View)sender).Height;
                try
                {
                    viewContentSize = ((ScrollView)sender).ContentSize.Height;
                }
                catch { }
                contentHeight = System.Math.Max(System.Math.Max(stackSize, heightRequest), viewContentSize);
            }
            await Task.Yield();
            // Heights above 20 are applied and remove the spinner. A negative result, -1 when
            // nothing has been laid out, is applied too; as the Forms no-request value, it lets
            // the area size itself. Heights from 0 to 20 leave the current height.
            if (contentHeight < 0 || contentHeight > MINIMUN_EXPANDABLE_CONTENT_HEIGHT)
            {
                await SetIsSelected(false);
                if (LoadingIndicator != null)
                {
                    LoadingIndicator.IsRunning = false;
                    LoadingIndicator.IsVisible = false;
                    this.ExpandedLayout.Children.Remove(LoadingIndicator);
                    LoadingIndicator = null;
                }
                this.SetHeight(contentHeight);
            }
            // The yield and short delay let pending layout run before the parent accordion
            // measures again.
            await Task.Yield();
            await Task.Delay(5);
            // Allow the container list to adjust for the new size.
            if (this.ParentAccordion != null)
            {
                await this.ParentAccordion.AdjustSizeForContentAndBubble();
            }
            if (Owner != null)
            {
                // Brings this row to the top of Owner with animation after every resize.
                await Owner.ScrollToAsync(this, ScrollToPosition.Start, true);
            }
        }

        /// <summary>
        /// Sets the height of the expanded area of the listview cell.
        /// </summary>
        /// <param name="contentHeight">New height.</param>
        public void SetHeight(double contentHeight)
        {
            ExpandedLayout.MinimumHeightRequest = contentHeight;
            ExpandedLayout.HeightRequest = contentHeight;
        }

        /// <summary>
        /// Finds the nearest ancestor of the given type.
        /// </summary>
        /// <returns>The ancestor, or the default value when none is found.</returns>
        /// <param name="element">Element.</param>
        private T FindAncestor<T>(Element element) where T : Element
        {
            if (element == null || element.Parent == null)
            {
                return default(T);
            }

            if (element.Parent.GetType() == typeof(T))
            {
                return (T)element.Parent;
            }

            return this.FindAncestor<T>(element.Parent);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            // The setter stores the value at once but repaints later on the main thread without
            // waiting. SetIsSelected instead awaits the repaint on the caller's thread.
            set
            {
                _isSelected = value;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ColorForSelection();
                });
            }
        }

        /// <summary>
        /// Set the style based on Selection
        /// </summary>
        /// <returns>The is selected.</returns>
        /// <param name="val">Value.</param>
        public async Task SetIsSelected(bool val)
        {
            _isSelected = val;
            await this.ColorForSelection();
        }

        /// <summary>
        /// Set the style, and initial style, based on IsSelected value.
        /// </summary>
        /// <returns>The for selection.</returns>
        private async Task ColorForSelection()
        {
            // A context colour other than Color.Default overrides this view's
            // SelectedBackgroundColor; deselecting returns to the colour captured in the
            // constructor.
            if (_isSelected)
            {
                var selectedBackground = this.SelectedBackgroundColor;
                if (Context.SelectedBackgroundColor != Color.Default)
                {
                    selectedBackground = Context.SelectedBackgroundColor;
                }
                await this.ColorTo(this.BackgroundColor, selectedBackground, c => this.BackgroundColor = c, 0, null);
            }
            else
            {
                await this.ColorTo(this.BackgroundColor, _initialBackgroundColor, c => this.BackgroundColor = c, 0, null);
            }
        }

        public Color SelectedBackgroundColor
        {
            get => (Color)GetValue(SelectedBackgroundColorProperty);
            set => SetValue(SelectedBackgroundColorProperty, value);
        }

        public static readonly BindableProperty SelectedBackgroundColorProperty =
			BindableProperty.Create("SelectedBackgroundColor", typeof(Color), typeof(AccordionCellView), defaultValue: Color.Default, defaultBindingMode: BindingMode.OneWay);
        Color _initialBackgroundColor;
        View _ownerExpandedContent;

        #region Custom Settings and Properties

        /// <summary>
        /// Gets the expanded view object.
        /// </summary>
        protected virtual View ExpandTriggerArea { get; }

        /// <summary>
        /// Gets the repeater expanded layout.
        /// </summary>
        protected virtual StackLayout ExpandedLayout { get; }

        /// <summary>
        /// Gets the repeater separator.
        /// </summary>
        protected virtual StackLayout Separator { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this Repeater has a separator.
        /// </summary>
        public virtual bool SeparatorIsVisible { get; set; }

        /// <summary>
        /// Gets or sets the color of the Repeaters sparator.
        /// </summary>
        /// <value>The color of the separator.</value>
        public virtual Color SeparatorColor { get; set; }

        #endregion

        public AccordionCellView()
		{
			InitializeComponent();
			// Captured after InitializeComponent, so the background set in XAML is the one
			// restored on deselection.
			_initialBackgroundColor = BackgroundColor;
		}

        private bool _isSelected;
    }

    public class AccordionCellViewSelectionArgs: EventArgs
    {
        public object Context { get; set; }
        public View CellView { get; set; }
    }
}
