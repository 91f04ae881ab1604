/*
 * Builds and runs the side menu of a master/detail reference interface. The constructor fills
 * MasterListItems in a fixed order: configuration entries, help, categories, favorites, then the
 * fixed utility entries. OnMasterItemSelected hands the host's OnMasterNavigation callback to the
 * chosen item and awaits its OnClick. The tap handlers each build a target page and pass it to
 * that same callback, so the host must assign OnMasterNavigation before any navigation happens. On
 * each appearance the page checks the server for a configuration update and offers it once.
 * DoUpdate downloads, installs and boots the update, clears stored progress and reloads the main
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using WELRODEX.Constants;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Installation;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using WELRODEX.WebViews.RazorViews;
using WELRODEX.WebViews.RazorViews.Models;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;
using Page = Xamarin.Forms.Page;
using XLabs.Ioc;

namespace WELRODEX.Forms.Pages
{
	public partial class ReferenceMasterPage : BackgroundImagePage
	{
		/// <summary>
		/// Backing store for the menu list, with a null default. The constructor assigns a fresh
		/// collection before anything is added, so items added afterwards raise collection-changed
		/// notifications.
		/// </summary>
		public static readonly BindableProperty MasterListItemsProperty = BindableProperty.Create<ReferenceMasterPage, ObservableCollection<IReferenceMasterNavigationItem>>(p => p.MasterListItems, null, BindingMode.TwoWay);

		/// <summary>
		/// Host-supplied callback that displays a page. The search handler and every tap handler
		/// await it directly, and OnMasterItemSelected copies it onto the selected item before
		/// clicking it.
		/// </summary>
		public Func<Page, Task> OnMasterNavigation { get; set; }

		public ObservableCollection<IReferenceMasterNavigationItem> MasterListItems
		{
			get { return (ObservableCollection<IReferenceMasterNavigationItem>)GetValue(MasterListItemsProperty); }
			set { SetValue(MasterListItemsProperty, value); }
		}

		public static readonly BindableProperty UpdateAvailableProperty = BindableProperty.Create<ReferenceMasterPage, bool>(p => p.UpdateAvailable, default(bool), BindingMode.TwoWay);

		public bool UpdateAvailable
		{
			get { return (bool)GetValue(UpdateAvailableProperty); }
			set
			{
				// The version item's attention image only follows assignments made through this
				// property. A value written straight to UpdateAvailableProperty through SetValue
				// changes the stored value only.
				_versionNavItem.AttentionImageVisible = value;
				SetValue(UpdateAvailableProperty, value);
			}
		}

		public static readonly BindableProperty SearchBarCommandProperty = BindableProperty.Create<ReferenceMasterPage, Command>(p => p.SearchBarCommand, null, BindingMode.TwoWay);

		public Command SearchBarCommand
		{
			get { return (Command)GetValue(SearchBarCommandProperty); }
			set { SetValue(SearchBarCommandProperty, value); }
		}

		public static readonly BindableProperty SearchBarTextProperty = BindableProperty.Create<ReferenceMasterPage, string>(p => p.SearchBarText, string.Empty, BindingMode.TwoWay);

		public string SearchBarText
		{
			get { return (string)GetValue(SearchBarTextProperty); }
			set { SetValue(SearchBarTextProperty, value); }
		}

		public static readonly BindableProperty SearchBarIsVisibleProperty = BindableProperty.Create<ReferenceMasterPage, bool>(p => p.SearchBarIsVisible, true, BindingMode.TwoWay);

		public bool SearchBarIsVisible
		{
			get { return (bool)GetValue(SearchBarIsVisibleProperty); }
			set { SetValue(SearchBarIsVisibleProperty, value); }
		}

		public static readonly BindableProperty HeaderImageSourceProperty = BindableProperty.Create<ReferenceMasterPage, FileImageSource>(p => p.HeaderImageSource, default(FileImageSource), BindingMode.TwoWay);

		public FileImageSource HeaderImageSource
		{
			get { return (FileImageSource)GetValue(HeaderImageSourceProperty); }
			set { SetValue(HeaderImageSourceProperty, value); }
		}

		public static readonly BindableProperty ConfigurationTitleLabelTextProperty = BindableProperty.Create<ReferenceMasterPage, string>(p => p.ConfigurationTitleLabelText, string.Empty, BindingMode.TwoWay);

		public string ConfigurationTitleLabelText
		{
			get { return (string)GetValue(ConfigurationTitleLabelTextProperty); }
			set { SetValue(ConfigurationTitleLabelTextProperty, value); }
		}

		public static readonly BindableProperty ConfigurationTitleLabelIsVisibleProperty = BindableProperty.Create<ReferenceMasterPage, bool>(p => p.ConfigurationTitleLabelIsVisible, false, BindingMode.TwoWay);

		public bool ConfigurationTitleLabelIsVisible
		{
			get { return (bool)GetValue(ConfigurationTitleLabelIsVisibleProperty); }
			set { SetValue(ConfigurationTitleLabelIsVisibleProperty, value); }
		}

		/// <summary>
		/// Kept in a field so that UpdateAvailable can toggle this item's attention image after the
		/// menu is built.
		/// </summary>
		private ReferenceMasterNavigationItem _versionNavItem;

		/// <summary>
		/// Set after the first update prompt, whether the user answers Yes or No, so OnAppearing
		/// asks at most once per page instance. It stays false if the prompt itself throws.
		/// </summary>
		private bool updatePrompted;

		/// <summary>
		/// Passing null makes the constructor load the categories from CategoryLib.
		/// </summary>
		public ReferenceMasterPage() : this(null) { }

		/// <summary>
		/// Menu order: home configuration (MCM on and not the default configuration), configuration
		/// selection (more than one configuration), help, categories, favorites, then Utilities,
		/// Version, Disclaimer and Rate App.
		/// </summary>
		public ReferenceMasterPage(List<Category> categories)
		{
			InitializeComponent();
			ClearValue(Xamarin.Forms.Internals.NameScope.NameScopeProperty); // as GenericInterfacePage: a derived master page's XAML names its own HeaderImage

			// The page is its own binding context, so its XAML bindings resolve against the
			// bindable properties declared here.
			this.BindingContext = this;

			SetUpNavBar();

				if (!string.IsNullOrEmpty(DynamicStyles.ReferenceMasterBackgroundImagePath))
				{
					this.BackgroundImageSource = new FileImageSource
					{
						File = WelrodexShared.RelativePathToFullPath(DynamicStyles.ReferenceMasterBackgroundImagePath)
					};
				}

				if (!WelrodexShared.IsAndroid && !String.IsNullOrEmpty(DynamicStyles.MainNavigationPageIconImage))
				{
					this.Icon = new FileImageSource
					{
						File = WelrodexShared.RelativePathToFullPath(DynamicStyles.MainNavigationPageIconImage)
					};
				}

			// Must precede every Add below, because the property's default value is null.
			MasterListItems = new ObservableCollection<IReferenceMasterNavigationItem>();

			if (ApplicationSettings.UseMCM)
			{
				// The header tap only exists under MCM, where it opens the details page of the
				// current configuration.
				var headerImageTapped = new TapGestureRecognizer();
				headerImageTapped.Tapped += HeaderImageTapped;
				HeaderImage.GestureRecognizers.Add(headerImageTapped);
			}

			// Header image precedence: the style's header image first, then the configuration icon
			// under MCM. Otherwise the whole header area is hidden.
			if (!string.IsNullOrEmpty(DynamicStyles.ReferenceHeaderImage))
			{
				this.HeaderImageSource = new FileImageSource
				{
					File = WelrodexShared.RelativePathToFullPath(DynamicStyles.ReferenceHeaderImage)
				};
			}
			else
			{
				if (ApplicationSettings.UseMCM && App.installer.Configuration.HasIconImage)
				{
					this.HeaderImageSource = (FileImageSource)App.installer.Configuration.ConfigurationIconImageSource;
				}
				else
				{
					this.HeaderImageArea.IsVisible = false;
				}
			}
			
			// The title text is set only when the label isn't hidden by settings, MCM is on and a
			// configuration exists. Every other case marks the label invisible.
			if (!ApplicationSettings.HideConfigurationTitleLabel
			    && ApplicationSettings.UseMCM
			    && App.installer.Configuration != null)
			{
				this.ConfigurationTitleLabelText = App.installer.Configuration.DisplayTitle;
			}
			else
			{
				this.ConfigurationTitleLabelIsVisible = false;
			}

			SearchBarCommand = new Command(OnSearch);

			if (ApplicationSettings.UseMCM)
			{
				if (!App.installer.Configuration.IsDefaultConfiguration)
				{
					MasterListItems.Add(new ReferenceMasterNavigationItem
					{
						Title = ApplicationSettings.EMCMSHomeConfigurationNavigationLabel,
						IconImage = DynamicStyles.ConfigurationHomeNavigationIcon,
						Command = GoToDefaultConfigurationTapped
					});
				}
				// With exactly one configuration there is nothing to choose, so no selection entry
				// is added.
				if (AppConfigurationLib.GetConfigurationCount() > 1)
				{
					MasterListItems.Add(new ReferenceMasterNavigationItem
					{
						Title = ApplicationSettings.MCMConfigurationLabelPlural,
						IconImage = ApplicationSettings.MCMConfigurationSelectionIcon,
						Command = ConfigurationsTapped,
						NavImage = DynamicStyles.CategoryNavigationIconImage
					});
				}
			}

			if (!string.IsNullOrEmpty(ApplicationSettings.HelpPageLocation))
			{
				MasterListItems.Add(new ReferenceMasterNavigationItem
				{
					Title = ApplicationSettings.HelpPageTitle,
					IconImage = ApplicationSettings.HelpPageIconLocation,
					Command = InstructionsTapped,
					NavImage = DynamicStyles.CategoryNavigationIconImage
				});
			}

					// Category items go straight into the list, so each Category is itself an
					// IReferenceMasterNavigationItem. A null or empty result simply adds no
					// category entries.
					categories = categories ?? CategoryLib.GetCategories();

			if (categories != null && categories.Count > 0)
			{
				foreach (var category in categories)
				{
					MasterListItems.Add(category);
				}
			}

			if (ApplicationSettings.EnableFavorites)
			{
				MasterListItems.Add(new ReferenceMasterNavigationItem
				{
					Title = "Favorites",
					IconImage = ApplicationSettings.FavoritesCategoryIconLocation,
					Command = FavoritesTapped,
					NavImage = DynamicStyles.CategoryNavigationIconImage
				});
			}

			MasterListItems.Add(new ReferenceMasterNavigationItem
			{
				Title = "Utilities",
				IconImage = DynamicStyles.UtilitiesIconImage,
				Command = UtilitiesTapped,
				NavImage = DynamicStyles.CategoryNavigationIconImage
			});

			_versionNavItem = new ReferenceMasterNavigationItem
			{
				Title = "Version",
				IconImage = DynamicStyles.VersionNavigationIconImage,
				Command = VersionTapped,
				NavImage = DynamicStyles.CategoryNavigationIconImage,
				AttentionImage = DynamicStyles.VersionUpdateAvailableIconImage
			};
			MasterListItems.Add(_versionNavItem);

			MasterListItems.Add(new ReferenceMasterNavigationItem
			{
				Title = "Disclaimer",
				IconImage = DynamicStyles.DisclaimerIconImage,
				Command = DisclaimerTapped,
				NavImage = DynamicStyles.CategoryNavigationIconImage
			});

			MasterListItems.Add(new ReferenceMasterNavigationItem
			{
				Title = "Rate App",
				IconImage = DynamicStyles.RateAppIconImage,
				Command = RateAppTapped
			});

			// The search bar is shown unless the setting hides it. Its default is visible.
			this.SearchBarIsVisible = !ApplicationSettings.HideMainSearchBar;
			this.MainSearchBar.Unfocused += this._onUnfocused;
		}

		/// <summary>
		/// Trims only trailing spaces when the search bar loses focus, so "  heart  " becomes "
		/// heart".
		/// </summary>
		private void _onUnfocused(object sender, FocusEventArgs e)
		{
			var sb = (WELRODEXSearchBar)sender;
			if(sb != null)
				sb.Text = sb.Text.TrimEnd(' ');
		}

		/// <summary>
		/// Runs on every appearance. It refreshes the configuration information, then the
		/// &amp;&amp; chain short-circuits: with MCM off or no connection, the installer is never
		/// cast to RemoteAppInstaller. Any exception is swallowed, which leaves UpdateAvailable at
		/// its previous value.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			try
			{
				await AppConfigurationLib.UpdateAvailableConfigurationInformation();

				var updateAvailable = ApplicationSettings.UseMCM 
					&& WelrodexShared.ValidInternetConectionExists() 
					&& ((RemoteAppInstaller)App.installer).CurrentConfiguration.ServerUpdateAvailable;

				this.UpdateAvailable = updateAvailable;

				// The user's choice is recorded after DoUpdate returns, so the prompt isn't
				// repeated on later appearances.
				if (updateAvailable && !updatePrompted)
				{
					var doUpdate = await this.DisplayAlert("Update", "There is an update available. Update now?", "Yes", "No");
					if (doUpdate)
					{
						await DoUpdate();
					}
					updatePrompted = true;
				}
			}
			catch (Exception)
			{
				//do nothing
			}
		}

		/// <summary>
		/// Rebuilds the background from the same path as the constructor whenever the page is
		/// resized, for example after a rotation.
		/// </summary>
		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);

			if (!string.IsNullOrEmpty(DynamicStyles.ReferenceMasterBackgroundImagePath))
			{
				this.BackgroundImageSource = new FileImageSource
				{
					File = WelrodexShared.RelativePathToFullPath(DynamicStyles.ReferenceMasterBackgroundImagePath)
				};
			}
		}

		/// <summary>
		/// The master page has no navigation bar and no back button.
		/// </summary>
		protected override void SetUpNavBar()
		{
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
		}

		/// <summary>
		/// Shows the progress popup, downloads and installs the current configuration, boots it,
		/// resets stored progress and reloads the main interface. Cancelling ends silently, other
		/// errors show an alert, and the finally block turns loading off on every path.
		/// </summary>
		public async Task DoUpdate()
		{
			try
			{
				await SetIsLoadingWithProgressAsync(true);
				// Maps percent progress to the popup's 0–1 scale and names the stage by a fixed
				// threshold. For example, 30 gives 0.3 "Downloading" and 50 gives 0.5
				// "Installing".
				Action<int> progressUpdate = intValue =>
				{
					var adjValue = Convert.ToDouble(intValue);
					UpdateLoadingProgress(adjValue / 100);

					var stage = intValue < 50 ? "Downloading" : "Installing";
					UpdateLoadingMessage(stage);
				};

				var currentConfiguration = ((RemoteAppInstaller)App.installer).CurrentConfiguration;
				// The cancellation token comes from the progress popup's shared token source. A
				// cancelled download surfaces as DownloadCancelledException, which is caught below
				// without any message.
				await currentConfiguration.DownloadAndInstall(progressUpdate, LoadingProgressPopUpPage.CancellationTokenSource.Token);

				await currentConfiguration.Boot();

				// After the new content boots, viewed-content records, questionnaire scores,
				// attempt state and the current course info are all reset.
				await ViewedContentLib.ClearAllAsync();
				await QuestionnaireScoreLib.ClearAllAsync();
				await QuestionnaireAttemptStateLib.ClearAllAsync();
				CourseCompletionInfo.CurrentCourseInfo.Reset();

				await this.DisplayAlert("Success", "Update Successful!", "OK");
				// Reloads the interface the same way GoToDefaultConfigurationTapped does, except
				// that LoadCompletePage gets true here.
				if (ApplicationSettings.UseXamarinFormsInterface)
				{
					var masterPage = await App.GetMainInterfacePage();
					App.LoadCompletePage(masterPage, true);
				}
				else
				{
					App.LoadPage(new MainInterfacePage());
				}
			}
			catch (DownloadCancelledException)
			{
				//do nothing
			}
			catch (Exception ex)
			{
				IsLoading = false;
				var message = "There was an error during the update";
				// Debug builds append the exception message. Release builds append a generic retry
				// hint instead.
				if (WelrodexShared.IsDebug)
				{
					message += $": {ex.Message}";
				}
				else
				{
					message += ". Please try again.";
				}
				await this.DisplayAlert("Error", message, "OK");
			}
			finally
			{
				IsLoading = false;
				await SetIsLoadingWithProgressAsync(false);
			}
		}

		/// <summary>
		/// Searches for the current bar text and shows the root links in a LinkListPage. The
		/// loading indicator is turned off before navigating.
		/// </summary>
		protected virtual async void OnSearch()
		{
			var searchResults = new SearchResults(SearchBarText);
			await SetIsLoadingAsync(true);
			var links = await searchResults.GetRootLinksAsync();
			var resultsPage = new LinkListPage(links, true, true)
			{
				Title = "Search Results"
			};
			await SetIsLoadingAsync(false);
			await OnMasterNavigation(resultsPage);
		}

		/// <summary>
		/// A null selection is ignored. This handler receives null when the list is deselected.
		/// </summary>
		protected async void OnMasterItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
			{
				return;
			}

			var menuItem = (IReferenceMasterNavigationItem)((ListView)sender).SelectedItem;
			// The item receives the callback both as a property and as the OnClick argument.
			// IsBusy stays set until OnClick finishes, and any exception is shown as an alert.
			menuItem.OnMasterNavigation = OnMasterNavigation;

			this.IsBusy = true;

			try
			{
				await menuItem.OnClick(OnMasterNavigation, this);
			}
			catch (Exception ex)
			{
				await this.DisplayAlert("Error", ex.Message, "Ok");
			}
			finally
			{
				this.IsBusy = false;
			}
		}

		protected async Task FavoritesTapped()
		{
			// Favorites are saved to the install location before their root links are read for the
			// page.
			await UserFavorites.Instance.SaveToLocation(App.installer.InstallLocation);
			var favoritesPage = new FavoritesPage(await UserFavorites.Instance.GetRootLinksAsync())
			{
				Title = "Favorites"
			};
			await OnMasterNavigation(favoritesPage);
		}

		/// <summary>
		/// Boots the default configuration behind a full-screen loading page, then rebuilds the
		/// main interface for it.
		/// </summary>
		protected async Task GoToDefaultConfigurationTapped()
		{
			var configuration = await AppConfigurationLib.GetDefaultConfigurationAsync();

			App.LoadFullLoadingPage();
			await configuration.Boot();

			if (ApplicationSettings.UseXamarinFormsInterface)
			{
				var masterPage = await App.GetMainInterfacePage();
				App.LoadCompletePage(masterPage, false);
			}
			else
			{
				App.LoadPage(new MainInterfacePage());
			}
		}

		/// <summary>
		/// Opens the detail page of the configuration that is currently installed.
		/// </summary>
		protected async void HeaderImageTapped(object sender, EventArgs e)
		{
			var target = new AppConfigurationDetailPage(App.installer.Configuration) { Title = "Content Details" };
			await OnMasterNavigation(target);
		}

		/// <summary>
		/// Page building runs inside the calendar access callback, so this method's task completes
		/// after the empty Task.Run and doesn't wait for the reminders page.
		/// </summary>
		protected async Task RemindersTapped()
		{
            var calendarManager = Resolver.Resolve<ICalendarManager>();
            calendarManager.RequestAccessAndDoAction(async () =>
            {
	            IsLoading = true;
				var reminderData = calendarManager.GetReminderDisplayJson();

				var currentContent = new ReminderView { Model = reminderData }.GenerateString();
				// A new GUID in the file name gives each call its own temporary HTML file in the
				// install location.
				var htmlFileName = $"tempcache.reminders_{Guid.NewGuid()}.htm";
				await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(currentContent, htmlFileName, App.installer.InstallLocation);
				var resultsPage = new GenericInterfacePage(htmlFileName) { Title = "Reminders" };
	            IsLoading = false;

				await OnMasterNavigation(resultsPage);
			});
			await Task.Run(() =>
			{
				// do nothing
			});
		}

		protected async Task UtilitiesTapped()
		{
			await OnMasterNavigation(new UtilitiesPage());
		}

		/// <summary>
		/// Opens the feedback page only with a connection. Offline, it shows an alert and returns.
		/// </summary>
		protected async Task FeedbackTapped()
		{
			if (!WelrodexShared.ValidInternetConectionExists())
			{
				await DisplayAlert("Offline", "Please connect to the internet to submit the feedback.", "OK");
				return;
			}

			var target = new FeedbackPage(false);
			await OnMasterNavigation(target);
		}

		protected async Task InstructionsTapped()
		{
			await OnMasterNavigation(new InstructionsPage());
		}

		protected async Task VersionTapped()
		{
			await OnMasterNavigation(new AboutPage());
		}

		protected async Task DisclaimerTapped()
		{
			await OnMasterNavigation(new DisclaimerPage { HideAcceptButton = true, SkipInstallations = true });
		}

		/// <summary>
		/// Android opens the native ratings screen. iOS needs an App Store id, and a null id shows
		/// a not-available alert. Other platforms do nothing after the connection check.
		/// </summary>
		protected async Task RateAppTapped()
		{
			if (!WelrodexShared.ValidInternetConectionExists())
			{
				await DisplayAlert("Offline", "Rate App not available offline.", "OK");
				return;
			}

			var natOps = Resolver.Resolve<INativeOperations>();
			if (WelrodexShared.IsAndroid)
			{
				natOps.LoadAppRatings();
			}
			else if (WelrodexShared.IsIOS)
			{
				string id = natOps.GetAppStoreId();
				if (id == null)
				{
					await DisplayAlert("Not Available", "Rate this app not currently available. Try again when the app is released.", "OK");
					return;
				}
				string url = natOps.GetAppStoreUrl(id);
				natOps.OpenUrlExternally(url);
			}
		}

		/// <summary>
		/// When the selection-page setting is off, the page lists selectable configurations for
		/// download. When it is on, the page lists bootable ones. Either page gets the EMCMS
		/// tutorial before navigation.
		/// </summary>
		protected async Task ConfigurationsTapped()
		{
			BackgroundImagePage targetPage;

			if (!ApplicationSettings.UseConfigurationSelectionPage)
			{
				var selectableConfigurations = await AppConfigurationLib.GetAllSelectableConfigurations();
				targetPage = new ConfigurationDownloadSelectionPage(selectableConfigurations);
			}
			else
			{
				var bootableConfigurations = await AppConfigurationLib.GetAllBootableConfigurations();
				targetPage = new ConfigurationSelectionPage(bootableConfigurations);
			}

			var tutorial = await TutorialLib.GetTutorialForFrameworkFunctionalityAsync(FrameworkFunctionalityId.EMCMS);
			targetPage.Tutorial = tutorial;

			await OnMasterNavigation(targetPage);
		}
	}
}
