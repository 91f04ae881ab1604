/*
 * Wraps a page in a navigation page for modal display and adds a Close toolbar item whose
 * generated CloseCommand asks the navigation service to close the modal.
 */
using CommunityToolkit.Mvvm.Input;
using Welrodex.Helpers;
using Welrodex.Navigation;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.Templates;

public partial class ModalPageBase : NavigationPage
{
    public ModalPageBase(Page page) : base(page)
    {
        ToolbarItems.Add(new ToolbarItem
        {
            Command = CloseCommand,
            IconImageSource = new FontImageSource
            {
                Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Colors.White,
                Glyph = "\uF659",
                Size = 20
            },
            Order = ToolbarItemOrder.Default,
            Priority = 99,
            Text = "Close"
        });
    }

    /// <summary>
    /// The toolbar item sets no command parameter, so currentPage is null when closing from it.
    /// </summary>
    [RelayCommand]
    private static void Close(Page currentPage = null)
    {
        App.ServiceProvider.GetRequiredService<INavigationService>().CloseModal(currentPage);
    }
}
