/*
 * Builds the flyout menu page, taking a messenger and its view model from the app's service
 * provider and binding the view model as context. Appearing runs the view model's appearing
 * command, re-toggles expanded categories and subscribes to scroll requests, while disappearing
 * drops that subscription and runs the disappearing command. Selections are cleared on the
 * collection view before being passed to the view model, and Refresh re-fetches the menu data.
 */
using Welrodex.ViewModels.Flyout;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Welrodex.Extensions;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace Welrodex.Pages.Flyout;

public partial class FlyoutPageMenu : ContentPage
{
    private readonly IMessenger _messenger;

    public FlyoutPageMenu()
    {
        _messenger = App.ServiceProvider.GetRequiredService<IMessenger>();
        
        InitializeComponent();
        Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
        BackgroundColor = Helpers.ResourceDictionaryHelper.GetXamlResourceColor("Primary") ?? Color.FromArgb("#022a3a");
        IconImageSource = new FontImageSource { FontFamily = "BootstrapIcons", Glyph = "\uF479" };
        Title = nameof(FlyoutPageMenu);
        BindingContext = App.ServiceProvider.GetRequiredService<FlyoutPageMenuViewModel>();
    }

    //Public Methods
    public async Task Refresh()
    {
        if (BindingContext is FlyoutPageMenuViewModel viewModelContext == false) return;

        await viewModelContext.Fetch();
    }

    protected override void OnAppearing()
    {
        if (BindingContext is FlyoutPageMenuViewModel viewModelContext == false) return;
        //We want to hide buttons for tutorials or any other test environment that uses the flyout
        if (viewModelContext.ApplicationIsLearningCourse) { FlyoutMenu.Header = null; }
        viewModelContext.AppearingCommand.Execute(null);
        foreach (var category in viewModelContext.CategoriesCollection)
        {
            if (category.IsExpanded == true)
            {
                category.IsExpanded = false;
                // Flipping an expanded category off and back on leaves it expanded but runs the
                // setter through a change both ways, so anything reacting to changes re-applies
                // the expanded state.
                category.IsExpanded = true;
            }
        }

        // This registration is paired with UnregisterAll in OnDisappearing, because the toolkit's
        // messengers throw when the same recipient registers twice for one message type.
        _messenger.Register<ScrollToCategoryMessage>(this, (_, msg) =>
        {
            // The message can arrive off the UI thread, so the scroll is moved to the main thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var target = msg.Value;
                    // ensure collection source is loaded
                    if (FlyoutMenu?.ItemsSource != null && FlyoutMenu.ItemsSource.Cast<object>().Contains(target))
                    {
                        // small delay to allow visibility/expansion to complete
                        await Task.Delay(50);

                        FlyoutMenu.ScrollTo(item: target, position: ScrollToPosition.MakeVisible, animate: false);
                    }
                }
                catch { }
            });
        });
    }

    protected override void OnDisappearing()
    {
        // Unregistering comes before the context check, so the subscription is removed even when
        // the binding context is not the view model.
        _messenger.UnregisterAll(this);
        if (BindingContext is FlyoutPageMenuViewModel viewModelContext == false) return;

        viewModelContext.DisappearingCommand.Execute(null);
    }

    //Events
    private void CollectionView_OnSelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
    {
        if (sender is CollectionView collectionView == false) return;
        // Clearing SelectedItem raises this event again with a null item, and this return stops
        // that second pass.
        if (collectionView.SelectedItem == null) { return; }

        //Reset the selected item
        collectionView.SelectedItem = null;

        if (BindingContext is FlyoutPageMenuViewModel viewModelContext == false) return;
        //We need to execute the command after we reset the selectedItem so no state issues
        viewModelContext.SelectionChangedCommand.Execute(eventArgs.CurrentSelection[0]);
    }

    private void SearchBar_OnSearchButtonPressed(object? sender, EventArgs eventArgs)
    {
        if (sender is SearchBar searchBar == false) return;

        searchBar.HideSoftInputAsync(new CancellationToken());
    }
}
