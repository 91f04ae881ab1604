/*
 * Page base whose constructor runs before any derived page's own and has a ViewModelBase from the
 * service provider set up its toolbar.
 */
using Welrodex.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.Templates;

public class BackgroundImageBase : ContentPageBase
{
    protected BackgroundImageBase()
    {
        // ReSharper disable once VirtualMemberCallInConstructor
        App.ServiceProvider.GetRequiredService<ViewModelBase>()
            .SetupToolbar(this);
    }
}
