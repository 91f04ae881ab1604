/*
 * Hosts a development page bound to a view model resolved from the app's service provider. It runs
 * the view model's appearing command each time the page appears, and adds a Refresh toolbar button
 * bound to the view model's log command.
 */
using Welrodex.Models.Navigation;
using Welrodex.ViewModels.Development;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace Welrodex.Pages.Development;

public partial class SystemLogPage : Templates.BackgroundImageBase {
  private readonly SystemLogPageViewModel _viewModel;

  public SystemLogPage(NavigationParameter? parameters = null) {
    _viewModel = App.ServiceProvider.GetRequiredService<SystemLogPageViewModel>();
    InitializeComponent();
    // This must be set before SetupToolbar runs, because SetupToolbar adds no toolbar item unless
    // BindingContext is the view model.
    BindingContext = _viewModel;
    // Falls back to "System Log" when no parameters or no title are passed.
    Title = parameters?.ContentPageTitle ?? "System Log";
    SetupToolbar();
  }

  protected override void OnAppearing() {
    if (BindingContext is SystemLogPageViewModel viewModel) {
      viewModel.AppearingCommand.Execute(null);
    }
  }

  /// <summary>
  /// Initializes and adds toolbar items to the navigation bar.
  /// </summary>
  private void SetupToolbar() {
    if (BindingContext is not SystemLogPageViewModel viewModel) return;

    // Retrieve the ToolbarItems collection
    var toolbarItems = ToolbarItems;

    // Add the refresh toolbar item
    toolbarItems.Add(new ToolbarItem {
      Command = viewModel.GetLogCommand,
      IconImageSource = viewModel.RefreshIcon,
      Order = ToolbarItemOrder.Default,
      Priority = 1,
      Text = "Refresh"
    });
  }
}
