/*
 * Renders one configuration package as an expandable row and turns taps on its buttons, icon and
 * progress bar into download, delete, update, info and cancel events. Every event is raised with
 * the bound AppConfiguration as sender instead of the tapped control, so subscribers act on the
 * package directly. Context-menu items built by GetContextActions reuse the same handlers, so menu
 * and button actions reach the same subscribers. The header triggers expansion and the content
 * area is what expands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WELRODEX.Data.Models;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
	public partial class ConfigurationView : AccordionCellView
	{
		public static readonly BindableProperty OnDownloadConfigurationssProperty =
				   BindableProperty.Create(
				   propertyName: "OnDownloadConfigurationss",
				   returnType: typeof(EventHandler),
				   declaringType: typeof(ConfigurationView),
				   defaultValue: null,
				   defaultBindingMode: BindingMode.TwoWay);

		public event EventHandler OnDownloadConfiguration;
		public event EventHandler OnDeleteConfiguration;
		public event EventHandler OnUpdateConfiguration;
		public event EventHandler OnInfoConfiguration;
		public event EventHandler OnCancelDownloadConfiguration;
		private INotifyPropertyChanged boundConfiguration;
		protected override View ExpandTriggerArea => HeaderArea;
		protected override StackLayout ExpandedLayout => ContentArea;
		protected override StackLayout Separator => SeparatorArea;

		public ConfigurationView()
		{
			InitializeComponent();

			var downloadGesture = new TapGestureRecognizer();
			downloadGesture.Tapped += OnDownloadButtonClicked;
			DownloadConfigurationButton.GestureRecognizers.Add(downloadGesture);

			var deleteGesture = new TapGestureRecognizer();
			deleteGesture.Tapped += OnDeleteButtonClicked;
			DeleteConfigurationButton.GestureRecognizers.Add(deleteGesture);

			var updateGesture = new TapGestureRecognizer();
			updateGesture.Tapped += OnUpdateButtonClicked;
			UpdateConfigurationButton.GestureRecognizers.Add(updateGesture);

			var infoGesture = new TapGestureRecognizer();
			infoGesture.Tapped += OnInfoButtonClicked;
			configurationIcon.GestureRecognizers.Add(infoGesture);

			var cancelOperationGesture = new TapGestureRecognizer();
			cancelOperationGesture.Tapped += OnProgressBarClicked;
			progressBarButton.GestureRecognizers.Add(cancelOperationGesture);
		}

		/// <summary>
		/// Mirrors the package's IsActionCancelable flag onto the progress bar, so cancel taps are
		/// enabled only while the current action can be cancelled.
		/// </summary>
		private void onAppConfigurationPropertyChanged(object sender, EventArgs e)
		{
			if (((AppConfiguration)sender).IsActionCancelable)
			{
				progressBarButton.IsCancelEnabled = true;
			}
			else
			{
				progressBarButton.IsCancelEnabled = false;
			}
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			if (boundConfiguration != null)
				boundConfiguration.PropertyChanged -= onAppConfigurationPropertyChanged;
			boundConfiguration = BindingContext as INotifyPropertyChanged;
			if (boundConfiguration != null)
				boundConfiguration.PropertyChanged += onAppConfigurationPropertyChanged;
			if (BindingContext is AppConfiguration)
				onAppConfigurationPropertyChanged(BindingContext, EventArgs.Empty);
		}

		/// <summary>
		/// The cast throws if the binding context is not an AppConfiguration, and a null context is
		/// passed on as a null sender; the same holds for the handlers below.
		/// </summary>
		protected void OnDownloadButtonClicked(object sender, EventArgs args)
		{
				OnDownloadConfiguration?.Invoke((AppConfiguration)BindingContext, args);
		}

		protected void OnDeleteButtonClicked(object sender, EventArgs args)
		{
				OnDeleteConfiguration?.Invoke((AppConfiguration)BindingContext, args);
		}

		protected void OnUpdateButtonClicked(object sender, EventArgs args)
		{
				OnUpdateConfiguration?.Invoke((AppConfiguration)BindingContext, args);
		}

		protected void OnInfoButtonClicked(object sender, EventArgs args)
		{
				OnInfoConfiguration?.Invoke((AppConfiguration)BindingContext, args);
		}

		protected void OnProgressBarClicked(object sender, EventArgs args)
		{
				OnCancelDownloadConfiguration?.Invoke((AppConfiguration)BindingContext, args);
		}

		/// <summary>
		/// Builds menu items by install state: installed packages get a destructive Delete, plus
		/// Update only when the bound package reports a server update, and the rest get Download;
		/// Info is always last. Example: installed with an update gives Delete, Update, Info, while
		/// not installed gives Download, Info.
		/// </summary>
		public List<MenuItem> GetContextActions(bool installed)
		{
			var items = new List<MenuItem>();

			if (installed)
			{
				var deleteAction = new MenuItem { Text = "Delete" };
				deleteAction.SetBinding(MenuItem.CommandParameterProperty, new Binding(".")); ;
				deleteAction.Clicked += OnDeleteButtonClicked;
				deleteAction.IsDestructive = true;
				items.Add(deleteAction);

				// The null check lets the menu be built before a package is bound, and in that
				// case Update is left out.
				if ((BindingContext != null) && ((AppConfiguration)BindingContext).ServerUpdateAvailable)
				{
					var updateAction = new MenuItem { Text = "Update" };
					updateAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
					updateAction.Clicked += OnUpdateButtonClicked;
					items.Add(updateAction);
				}
			}
			else
			{
				var downloadAction = new MenuItem { Text = "Download" };
				downloadAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
				downloadAction.Clicked += OnDownloadButtonClicked;
				items.Add(downloadAction);
			}

			var infoAction = new MenuItem { Text = "Info" };
			infoAction.SetBinding(MenuItem.CommandParameterProperty, new Binding(".")); ;
			infoAction.Clicked += OnInfoButtonClicked;
			items.Add(infoAction);

			return items;
		}

		public override Color SeparatorColor
		{
			get
			{
				return base.SeparatorColor;
			}
			set
			{
				// Also forwards the value to the separator view, so the visible line follows the
				// base setting.
				base.SeparatorColor = value;
				Separator.BackgroundColor = value;
			}
		}

		public override bool SeparatorIsVisible
		{
			get
			{
				return base.SeparatorIsVisible;
			}
			set
			{
				base.SeparatorIsVisible = value;
				Separator.IsVisible = value;
			}
		}
	}
}
