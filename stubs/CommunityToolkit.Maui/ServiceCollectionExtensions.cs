// Stand-in for CommunityToolkit.Maui (not served here): registers a popup view with the view model IPopupService.ShowPopup<TViewModel> is called with.
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Maui.Views;

namespace CommunityToolkit.Maui;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddTransientPopup<TPopupView, TPopupViewModel>(this IServiceCollection services)
        where TPopupView : Popup
        where TPopupViewModel : class
    {
        PopupService.AddPopup(typeof(TPopupViewModel), typeof(TPopupView));
        services.AddTransient(typeof(TPopupView));
        services.AddTransient(typeof(TPopupViewModel));
        return services;
    }
}
