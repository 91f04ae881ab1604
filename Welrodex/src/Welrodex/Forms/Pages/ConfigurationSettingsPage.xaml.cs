/*
 * Lets the user choose whether configurations are kept on external storage, and saves that choice
 * through UserSettings as soon as the bound property is set. When opened without a back button,
 * the page acts as a setup step: its Accept toolbar item loads the bootable configurations and
 * opens either a download selection page or a configuration selection page, depending on
 * ApplicationSettings.UseConfigurationSelectionPage.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.Data.Models;
using WELRODEX.Data.Lib;

using Plugin.Settings.Abstractions;

using XLabs.Ioc;

namespace WELRODEX.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationSettingsPage : BackgroundImagePage
    {

		#region Fields

		/// <summary>
		/// This is an instance field, so its default is read from UserSettings each time a page is
		/// built and reflects the currently stored choice.
		/// </summary>
		public readonly BindableProperty
			UseExternalStorageProperty = BindableProperty.Create (propertyName: "UseExternalStorage",
				returnType: typeof (bool), declaringType: typeof (ConfigurationSettingsPage),
				defaultValue: UserSettings.UseExternalStorageForConfigurations, defaultBindingMode: BindingMode.OneWay);

		#endregion

		#region Constructors

		public ConfigurationSettingsPage (bool enableBackButton = false)
        {
			InitializeComponent ();
			SetUpNavBar (enableBackButton);

			BindingContext = this;

			Title = ApplicationSettings.MCMConfigurationLabel.ToTitleCase () + " Settings";
		}		

		#endregion

		#region NavBar Setup

		protected override void SetUpNavBar (bool enableBackButton)
		{
			base.SetUpNavBar (enableBackButton);

			if (!enableBackButton) {
				ToolbarItems.Add (new ToolbarItem (name: "Accept", icon: null, activated: async () => {
					var bootableConfigurations = await AppConfigurationLib.GetAllBootableConfigurations ();
					if (!ApplicationSettings.UseConfigurationSelectionPage) {
						await Navigation.PushAsync (new ConfigurationDownloadSelectionPage (bootableConfigurations, null));
					}
					else {
						await Navigation.PushAsync (new ConfigurationSelectionPage (bootableConfigurations, enableBackButton: false));
					}
				}, order: ToolbarItemOrder.Default, priority: 1));
			}
		}

		#endregion

		#region Bindable Properties

		public bool UseExternalStorage {
			get { return (bool)GetValue (UseExternalStorageProperty); }
			set { 
				// The setting is written before SetValue, so the stored choice is updated even
				// when the bound value does not change.
				UserSettings.UseExternalStorageForConfigurations = value;
				SetValue (UseExternalStorageProperty, value); 
			}
		}

		#endregion
	}
}
