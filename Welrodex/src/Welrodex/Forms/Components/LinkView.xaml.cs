/*
 * An accordion row for link items that keeps the favourite star in step across every row showing
 * the same link. When bound to a Link, the row adds its refresh handler to a shared per-LinkId
 * delegate chain in Favorite.FavoriteToggleActions. Toggling the favourite on any row invokes that
 * chain, so every row for that link rebinds its favourite state. The header area is the tap target
 * for expanding, and the separator properties push their values straight onto the XAML separator.
 */
using System;
using System.Reflection;


using WELRODEX.Data.Models;
using Xamarin.Forms;

using WELRODEX.Extensions;

namespace WELRODEX.Forms.Components
{
    public partial class LinkView : AccordionCellView
    {
        #region Parent Class Overrides

        /// <summary>
        /// Delegate chain this row last read from or stored in Favorite.FavoriteToggleActions for
        /// its link's id.
        /// </summary>
        private EventHandler lastHookedFavoriteUpdateEvent;
        /// <summary>
        /// Link id under which this row's handler was last added to Favorite.FavoriteToggleActions.
        /// </summary>
        private Guid lastHookedLinkId;
        /// <summary>
		/// Determines whether the <see cref="WELRODEX.Forms.Components.LinkView"/> context favorite toggle is updated.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void OnFavoriteExternalUpdate(object sender, EventArgs args)
        {
			if (this.Context == null)
            {
                return;
            }

            // Only Link contexts carry ResetFavoriteBinding; other accordion items are ignored
            // here.
            if (typeof(WELRODEX.Data.Models.Link).GetTypeInfo().IsAssignableFrom (this.Context.GetType ().GetTypeInfo ())) {
				((Link)this.Context).ResetFavoriteBinding();
			}
        }

		/// <summary>
		/// Raises when the binding context on the listItem has changed
		/// </summary>
        protected override void OnBindingContextChanged()
        {
			base.OnBindingContextChanged();

            if (lastHookedFavoriteUpdateEvent != null)
            {
                if (Favorite.FavoriteToggleActions.TryGetValue(lastHookedLinkId, out EventHandler hookedChain))
                {
                    Favorite.FavoriteToggleActions[lastHookedLinkId] = hookedChain - OnFavoriteExternalUpdate;
                }
                lastHookedFavoriteUpdateEvent = null;
            }

            if (this.Context == null)
            {
                return;
            }

            if (typeof(WELRODEX.Data.Models.Link).GetTypeInfo().IsAssignableFrom (this.Context.GetType ().GetTypeInfo ()))
			{
				var linkId = ((Link)this.Context).LinkId;
				lastHookedLinkId = linkId;
				// Delegates are immutable, so += builds a new chain, and writing it back into the
				// table is what lets later toggles reach this row. Example: two rows bound to the
				// same LinkId leave one chain with two handlers, and a toggle on either row
				// refreshes both.
				if (Favorite.FavoriteToggleActions.TryGetValue(linkId, out lastHookedFavoriteUpdateEvent))
                {
					lastHookedFavoriteUpdateEvent += OnFavoriteExternalUpdate;
					Favorite.FavoriteToggleActions[linkId] = lastHookedFavoriteUpdateEvent;
                }
                else
                {
                    // The first row bound to this link creates the table entry.
                    lastHookedFavoriteUpdateEvent = OnFavoriteExternalUpdate;
					Favorite.FavoriteToggleActions.Add (linkId, lastHookedFavoriteUpdateEvent);
                }
            }
		}

        /// <summary>
        /// Gets the accordion expand trigger view.
        /// </summary>
        protected override View ExpandTriggerArea => this.HeaderArea;
            
        /// <summary>
        /// Gets the repeater expanded layout.
        /// </summary>
        protected override StackLayout ExpandedLayout => ContentArea;

        /// <summary>
        /// Gets the repeater separator.
        /// </summary>
        protected override StackLayout Separator => SeparatorArea;

        /// <summary>
        /// Gets or sets a value indicating whether this Repeater has a separator.
        /// </summary>
        public override bool SeparatorIsVisible
        {
            get => base.SeparatorIsVisible;
            set
            {
                base.SeparatorIsVisible = value;
                Separator.IsVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the Repeaters sparator.
        /// </summary>
        /// <value>The color of the separator.</value>
        public override Color SeparatorColor
        {
            get => base.SeparatorColor;
            set
            {
                base.SeparatorColor = value;
                Separator.BackgroundColor = value;
            }
        }
        #endregion
		protected void OnFavoriteToggle(object sender, EventArgs args)
		{
			((IAccordionItem)this.Context).IsFavorite = !((IAccordionItem)this.Context).IsFavorite;
			// The new value is already set before notifying, so every handler, including this
			// row's own OnFavoriteExternalUpdate, rebinds to the flipped state. Only Link contexts
			// notify anyone.
			if (typeof(WELRODEX.Data.Models.Link).GetTypeInfo().IsAssignableFrom (this.Context.GetType ().GetTypeInfo ()))
			{
				if (Favorite.FavoriteToggleActions.TryGetValue(((WELRODEX.Data.Models.Link)this.Context).LinkId, out EventHandler updateEvents))
				{
					if (updateEvents != null)
					{
						updateEvents(this, new EventArgs());
					}
				}
                // Handlers stored under Guid.Empty are invoked on every Link toggle, whatever its
                // id.
                if (Favorite.FavoriteToggleActions.TryGetValue(Guid.Empty, out var anonEvent))
                {
                    anonEvent?.Invoke(this, new EventArgs());
                }
			}
		}

        public LinkView()
        {
            InitializeComponent();
        }
        public LinkView(IAccordionItem link) : this()
        {
            // A null item leaves BindingContext unset, so no favourite handler is registered until
            // an item is bound later.
            if (link == null)
            {
                return;
            }
            this.BindingContext = link;
        }
    }
}
