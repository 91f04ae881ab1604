/*
 * Fills a MocTabbedPage with its tabs the first time the page appears. The General tab is always
 * added, and the Credentials, Occupations, Apprenticeships and Documents tabs are added only when
 * IMocService reports matching data for Moc. After that it selects the tab stored in the page's
 * LastPage.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Models.TeldeNor;
using Welrodex.TeldeNor.Pages;
using Welrodex.TeldeNor.Services;
using Welrodex.ViewModels;

namespace Welrodex.TeldeNor.ViewModels;

public sealed partial class MocTabbedPageViewModel(IMocService mocService) : ViewModelBase
{
    private readonly IMocService _mocService = mocService;

    [RelayCommand]
    private void Appearing(MocTabbedPage sender)
    {
        // If the children are already loaded, don't repeat the following, because it will glitch
        if (sender.Children.Count > 0)
        {
            return;
        }

        // The tab list is built only when LastPage is 0, that is, when the first tab is the one to
        // show.
        if (sender.LastPage == 0)
        {
            sender.Children.Clear();
            // General is always added first, so it always sits at index 0.
            sender.Children.Add(new MocGeneralPage(Moc)
            {
                IconImageSource = new FontImageSource
                {
                    Glyph = "⚓",
                    FontFamily = "FontAwesomeIcons",
                    Size = 20
                },
                Title = "General"
            });

            if (_mocService.MocHasCredentials(Moc.Id))
            {
                sender.Children.Add(new MocCredentialsPage(Moc)
                {
                    IconImageSource = new FontImageSource
                    {
                        Glyph = "\uF2BB",
                        FontFamily = "FontAwesomeIcons",
                        Size = 20
                    },
                    Title = "Credentials"
                });
            }

            if (_mocService.MocHasOccupations(Moc.Id))
            {
                sender.Children.Add(new MocOccupationsPage(Moc)
                {
                    IconImageSource = new FontImageSource
                    {
                        Glyph = "\uF21A",
                        FontFamily = "FontAwesomeIcons",
                        Size = 20
                    },
                    Title = "Occupations"
                });
            }

            if (_mocService.MocHasApprenticeships(Moc.Id))
            {
                sender.Children.Add(new MocApprenticeshipsPage(Moc)
                {
                    IconImageSource = new FontImageSource
                    {
                        Glyph = "\uF14E",
                        FontFamily = "FontAwesomeIcons",
                        Size = 20
                    },
                    Title = "Apprenticeships"
                });
            }

            // Documents also appears when only the parent Moc has documents, but only if
            // MocParentId has a value.
            if (_mocService.MocHasDocuments(Moc.Id) || (Moc.MocParentId.HasValue && _mocService.MocHasDocuments(Moc.MocParentId)))
            {
                sender.Children.Add(new MocDocumentsPage(Moc)
                {
                    IconImageSource = new FontImageSource
                    {
                        Glyph = "\uF02D",
                        FontFamily = "FontAwesomeIcons",
                        Size = 20
                    },
                    Title = "Documents"
                });
            }
        }

        // LastPage is an index into the tabs actually added. For example, when the Credentials tab
        // is skipped, index 1 is the Occupations tab.
        sender.CurrentPage = sender.Children[sender.LastPage];
    }

    /// <summary>
    /// This is required, so callers must set Moc in the object initializer before Appearing reads
    /// it.
    /// </summary>
    public required Moc Moc { get; set; }
}
