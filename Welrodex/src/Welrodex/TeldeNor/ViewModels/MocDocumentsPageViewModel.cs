/*
 * Loads the documents of one MOC and, if it has a parent MOC, of that parent too. It marks each
 * document as favorite or not and shows one group per document type, ordered by the type's enum
 * value. Selecting a document looks up its content by document id and hands it to the content-type
 * navigation. A favorite toggle goes through the document's link, and a tapped header opens the
 * source page matched to its title.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Navigation;
using Welrodex.Models.TeldeNor;
using Welrodex.Navigation;
using Welrodex.TeldeNor.Models;
using Welrodex.TeldeNor.Services;
using Welrodex.ViewModels;
using Document = Welrodex.Models.TeldeNor.Document.Document;

namespace Welrodex.TeldeNor.ViewModels;

/// <summary>
/// Documents tab of a MOC: the documents of the MOC and of its parent, one group per document type.
/// </summary>
public partial class MocDocumentsPageViewModel(ITeldeNorDocumentService teldeNorDocumentService, IContentService contentService, IFavoriteService favoriteService, INavigationService navigationService) : ViewModelBase
{
    private readonly ITeldeNorDocumentService _teldeNorDocumentService = teldeNorDocumentService;
    private readonly IContentService _contentService = contentService;
    private readonly IFavoriteService _favoriteService = favoriteService;
    private readonly INavigationService _navigationService = navigationService;

    [ObservableProperty] private ObservableCollection<DocumentGroup> _documents = [];

    public required Moc Moc { get; set; }

    [RelayCommand]
    private async Task Appearing()
    {
        // Returns once loaded. An empty result leaves the collection empty, so it is fetched again
        // on the next appearance.
        if (Documents.Count > 0)
            return;

        var list = await _teldeNorDocumentService.GetByMoc(Moc.Id);

        // Nothing removes duplicates, so a document returned for both the MOC and its parent
        // appears twice.
        if (Moc.MocParentId.HasValue)
            list.AddRange(await _teldeNorDocumentService.GetByMoc(Moc.MocParentId));

        foreach (var document in list)
            document.IsFavorite = await _teldeNorDocumentService.CheckFavoriteStatus(document.DocumentId);

        // Groups exist only for types present in the list, so none is empty.
        var groups = list.GroupBy(x => x.DocType)
            .OrderBy(x => x.Key)
            .Select(x => new DocumentGroup(true, GetGroupTitle(x.Key), x.ToList()));

        Documents = new ObservableCollection<DocumentGroup>(groups);
    }

    [RelayCommand]
    private async Task SelectionChanged(Document document)
    {
        var content = await _contentService.GetContentByTargetIdAsync(document.DocumentId);
        // Documents with no content entry do nothing when selected.
        if (content is null)
            return;

        await _navigationService.ContentTypeNavigationHandler(content);
    }

    [RelayCommand]
    private async Task ToggleFavorite(Document document)
    {
        var link = await _teldeNorDocumentService.GetLink(document.DocumentId);
        if (link is null)
            return;

        document.IsFavorite = await _favoriteService.ToggleFavoriteAsync(link.LinkId);
    }

    [RelayCommand]
    private void GroupHeaderSelected(DocumentGroup group)
    {
        // Each title GetGroupTitle can return has a source here, so every header opens a page.
        var source = group.GroupTitle switch
        {
            TeldeNorConstants.RatingInformationCardText => TeldeNorConstants.RatingInformationCardSource,
            TeldeNorConstants.LadrText => TeldeNorConstants.LadrsSource,
            TeldeNorConstants.JstText => TeldeNorConstants.JstSource,
            TeldeNorConstants.BibText => TeldeNorConstants.BibSource,
            _ => null
        };

        if (source is null)
            return;

        _navigationService.GenericInterfacePageNavigationHandler(source, new NavigationParameter { ContentPageTitle = group.GroupTitle, ModalPage = true });
    }

    private static string GetGroupTitle(TeldeNorDocumentType docType)
    {
        // Any type other than Ladr, Jst and Bib gets the rating information card title, so two
        // such types would give two groups with the same title.
        return docType switch
        {
            TeldeNorDocumentType.Ladr => TeldeNorConstants.LadrText,
            TeldeNorDocumentType.Jst => TeldeNorConstants.JstText,
            TeldeNorDocumentType.Bib => TeldeNorConstants.BibText,
            _ => TeldeNorConstants.RatingInformationCardText
        };
    }
}
