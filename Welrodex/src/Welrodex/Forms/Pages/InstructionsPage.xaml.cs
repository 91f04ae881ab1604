/*
 * Shows a help page whose base is built from the configured help location, with its title taken
 * from settings. Unless the Xamarin.Forms interface setting is on, it adds a primary toolbar
 * command, and tapping it pushes the next page onto the navigation stack.
 */
using System;

using Xamarin.Forms;

using WELRODEX.Settings;

namespace WELRODEX.Forms.Pages
{
	/// <summary>
	/// <para>Instruction page. This page is followed by the <see cref="RoleSelectionPage"/> or the <see cref="MainInterfacePage"/>, depending on app settings.</para> 
	/// </summary>
	public partial class InstructionsPage : GenericInterfacePage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public InstructionsPage() : base(ApplicationSettings.HelpPageLocation)
		{
			InitializeComponent();

			// Because this is an override, this class's version runs. It does the base toolbar
			// setup first and then appends its own item.
			SetUpNavBar();

			Title = ApplicationSettings.HelpPageTitle;
		}


		/// <summary>
		/// <para>Sets up custom elements for the navigation bar.</para> 
		/// <para>Overrides <see cref="GenericInterfacePage.SetUpNavBar"/></para>
		/// </summary>
		protected override void SetUpNavBar()
		{
			base.SetUpNavBar();

			// When this setting is true, no item is added, so the page offers no way forward of
			// its own.
			if (!ApplicationSettings.UseXamarinFormsInterface)
			{
				var cont = new ToolbarItem()
				{
					Text = "Continue",
					Order = ToolbarItemOrder.Primary,
					Command = new Command(OnContinueTap)
				};

				this.ToolbarItems.Add(cont);
			}
		}





		/// <summary>
		/// <para>Event handler. Called when "Continue" button is clicked.</para> 
		/// <para>Transfers the user to <see cref="RoleSelectionPage"/> or <see cref="MainInterfacePage"/>, depending on app settings.</para>
		/// </summary>
		protected async void OnContinueTap(object sender)
		{
			// Both settings must be true. With role filtering on but the role page disabled, the
			// main interface is pushed instead.
			if (ApplicationSettings.FilterContentByRoles && ApplicationSettings.UseRoleSelectionPage)
			{
				var next = new RoleSelectionPage();
				// PushAsync leaves this page beneath the new one, so back navigation returns here.
				await Navigation.PushAsync(next);
			}
			else
			{
				var next = new MainInterfacePage();
				await Navigation.PushAsync(next);
			}
		}


	}



}
