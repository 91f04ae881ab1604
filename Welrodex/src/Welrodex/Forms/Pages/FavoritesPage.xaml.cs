/*
 * Shows the user's root favourite links and refreshes them from UserFavorites when the page
 * reappears, and whenever a favourite is toggled while the page is visible. The refresh handler is
 * added to the shared Favorite.FavoriteToggleActions entry under Guid.Empty on appearing and
 * removed on disappearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;


namespace WELRODEX.Forms.Pages{
	public partial class FavoritesPage : LinkListPage {

		/// <summary>
		/// Skips the refresh on the first appearance, because the constructor already received the
		/// list; every later appearance refreshes.
		/// </summary>
		private bool updateLock;

		public FavoritesPage(List<Link> linkList) : base(linkList, true, true){
			this.updateLock = true;
		}


		protected override async void OnAppearing(){
			base.OnAppearing();
			if (!this.updateLock) { await this.UpdateLinks(); }
			this.updateLock = false;

			EventHandler toggleAction;
			// Adds to any delegates already stored under Guid.Empty instead of replacing them.
			if (Favorite.FavoriteToggleActions.TryGetValue(Guid.Empty, out toggleAction)) {
				toggleAction += this.UpdateLinksEventTrigger;
				Favorite.FavoriteToggleActions[Guid.Empty] = toggleAction;
			} else {
				toggleAction = this.UpdateLinksEventTrigger;
				Favorite.FavoriteToggleActions.Add(Guid.Empty, toggleAction);
			}
		}

		private async void UpdateLinksEventTrigger(object sender, EventArgs args){
			await this.UpdateLinks();
		}

		private async Task UpdateLinks () {
			List<Link> links = await UserFavorites.Instance.GetRootLinksAsync ();

			// The collection is replaced only when the links differ, compared element by element
			// with Link's own equality. The subtitle and alignment flags are set only on the links
			// that are actually shown.
			if (LinkList == null || !LinkList.ToList().SequenceEqual (links)) {
				// NOTE: ShowSubtitle and PreventCenterAlignment emulates the
				// LinkTypeActions.ReferenceListLink link type, for which there isn't an
				// appropriate FrameworkFunctionalityId
				foreach (var l in links) {
					l.ShowSubtitle = true;
					l.PreventCenterAlignment = true;
				}
                LinkList = new System.Collections.ObjectModel.ObservableCollection<Link>(links);
			}
		}

		protected override void OnDisappearing () {
			base.OnDisappearing ();
			if (Favorite.FavoriteToggleActions.ContainsKey(Guid.Empty)) {
				// Delegate subtraction removes this page's handler; if it was the only one, the
				// entry becomes null but the key remains.
				Favorite.FavoriteToggleActions [Guid.Empty] = Favorite.FavoriteToggleActions [Guid.Empty] - this.UpdateLinksEventTrigger;
			}
		}
	}
}
