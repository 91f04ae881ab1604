/*
 * Shows a list of links, either flat or grouped by content type. The constructor puts the links
 * into the view model's LinkList. Only when the page title is exactly "Search Results" does it
 * group the links into GroupedLinkList, ordered by content type name, and bind the grouped list
 * instead. Appearing, disappearing and a tapped link are passed on to the view model's commands.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.DependencyInjection;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Generic;
using Welrodex.Models.Navigation;
using Welrodex.Pages.Templates;
using Welrodex.ViewModels.Links;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Welrodex.Pages.Links;

[XamlCompilation(XamlCompilationOptions.Compile)]
public sealed partial class LinkListPage : BackgroundImageBase
{
    private readonly LinkListPageViewModel _viewModel;

    public LinkListPage(List<Link> linkList, bool isFavoritesPage = false, NavigationParameter parameters = null)
    {
        _viewModel = App.ServiceProvider.GetRequiredService<LinkListPageViewModel>();

        InitializeComponent();

        BindingContext = _viewModel;
        Title = parameters?.ContentPageTitle ?? string.Empty;

        _viewModel.LinkList = linkList.ToObservableCollection();

        _viewModel.IsFavoritesPage = isFavoritesPage;

        // A null parameters object or any other title shows the flat list, so a search results
        // page depends on that exact title text.
        if (parameters == null || parameters.ContentPageTitle != "Search Results")
        {
            CollectionView.ItemsSource = _viewModel.LinkList;
            return;
        }

        var groupNames = new List<string>();
        // A null LinkContentType counts as the empty string. Links without a type therefore form
        // one group with an empty name, and that group sorts first.
        groupNames.AddRange(linkList.GroupBy(x => x.LinkContentType ?? string.Empty).Select(x => x.Key));

        foreach (var contentType in groupNames.OrderBy(x => x))
        {
            // Within a group, links keep the order they had in linkList.
            var linkListGroup = linkList.Where(x => (x.LinkContentType ?? string.Empty) == contentType).ToList();
            if (linkListGroup.Count > 0)
            {
                _viewModel.GroupedLinkList?.Add(new SearchResultsGroup(contentType, linkListGroup));
            }
        }

        CollectionView.IsGrouped = true;
        CollectionView.ItemsSource = _viewModel.GroupedLinkList;
    }

    protected override void OnAppearing()
    {
        if (BindingContext is not LinkListPageViewModel vm)
        {
            return;
        }

        vm.AppearingCommand.Execute(null);
    }

    protected override void OnDisappearing()
    {
        if (BindingContext is not LinkListPageViewModel vm)
        {
            return;
        }

        vm.DisappearingCommand.Execute(null);
    }

    private void CollectionView_OnSelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
    {
        var collectionView = (CollectionView)sender;

        if (collectionView.SelectedItem == null)
        {
            return;
        }

        // Clearing the selection lets the same link be tapped again. It raises this handler once
        // more, and that call returns at the null check above.
        collectionView.SelectedItem = null;

        if (BindingContext is not LinkListPageViewModel vm)
        {
            return;
        }

        // The original selection event args reach the command unchanged.
        vm.SelectionChangedCommand.Execute(eventArgs);
    }
}
