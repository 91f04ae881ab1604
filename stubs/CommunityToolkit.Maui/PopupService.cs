// Stand-in for CommunityToolkit.Maui (not served here): opens the popup view registered for a view model over the current page.
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui;

public class PopupService : IPopupService
{
    static readonly Dictionary<Type, Type> viewModelToViewMappings = new();

    readonly IServiceProvider serviceProvider;

    public PopupService(IServiceProvider serviceProvider)
    {
        this.serviceProvider = serviceProvider;
    }

    internal static void AddPopup(Type viewModelType, Type popupViewType)
    {
        viewModelToViewMappings[viewModelType] = popupViewType;
    }

    public void ShowPopup<TViewModel>()
    {
        var popup = CreatePopup<TViewModel>(out _);
        popup.Open(GetCurrentPage());
    }

    public Task ShowPopupAsync<TViewModel>(Action<TViewModel> onPresenting)
    {
        var popup = CreatePopup<TViewModel>(out var viewModel);
        var closed = popup.Open(GetCurrentPage());
        onPresenting(viewModel);
        return closed;
    }

    public void ClosePopup()
    {
        if (Popup.OpenPopups.Count > 0)
        {
            Popup.OpenPopups[^1].Close();
        }
    }

    public Task ClosePopupAsync()
    {
        ClosePopup();
        return Task.CompletedTask;
    }

    Popup CreatePopup<TViewModel>(out TViewModel viewModel)
    {
        if (!viewModelToViewMappings.TryGetValue(typeof(TViewModel), out var popupViewType))
        {
            throw new InvalidOperationException($"No popup view is registered for {typeof(TViewModel).FullName}; register it with AddTransientPopup.");
        }

        var popup = (Popup)serviceProvider.GetRequiredService(popupViewType);

        // The popup views set their own BindingContext; one that does not gets the view model from the container.
        if (popup.BindingContext is not TViewModel)
        {
            popup.BindingContext = serviceProvider.GetRequiredService(typeof(TViewModel));
        }

        viewModel = (TViewModel)popup.BindingContext;
        return popup;
    }

    static Page? GetCurrentPage()
    {
        return Application.Current?.Windows.LastOrDefault()?.GetCurrentPage();
    }
}
