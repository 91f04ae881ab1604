/*
 * Hosts the review of one questionnaire attempt. The page gives a view model from the service
 * provider its question list control, filter picker control and the attempt. It adds submit and
 * exit toolbar buttons bound to that view model's commands. It forwards appearing, filter-change
 * and selection events to the view model. The view model does the work; the page only wires
 * controls and events to it.
 */
using Welrodex.Helpers;
using Welrodex.ViewModels.QuestionnairePages;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.QuestionnairePages;

public partial class QuestionnaireAttemptReviewPage : ContentPage
{
    /// <summary>
    /// Resolved when the field initializer runs, which is before the constructor body sets it as
    /// the binding context.
    /// </summary>
    readonly QuestionnaireAttemptReviewPageViewModel _viewModel = App.ServiceProvider.GetRequiredService<QuestionnaireAttemptReviewPageViewModel>();
    

    public QuestionnaireAttemptReviewPage(Models.ContentDatabase.QuestionnaireAttempt attempt)
    {
        InitializeComponent();
        BindingContext = _viewModel;
        NavigationPage.SetHasBackButton(this, false);
        // The view model receives the named XAML controls themselves, so InitializeComponent has
        // to run before these assignments or they would pass null.
        _viewModel.QuestionCollectionView = QuestionCollectionView;
        _viewModel.FilterPicker = FilterPicker;
        _viewModel.Attempt = attempt;
        // Only a non-null questionnaire replaces whatever questionnaire the view model already
        // holds.
        if (attempt.Questionnaire is not null)
            _viewModel.Questionnaire = attempt.Questionnaire;
    }

    protected override void OnAppearing()
    {
        if (BindingContext is not QuestionnaireAttemptReviewPageViewModel viewModel)
            return;

        // Keeps the two buttons from being added again each time the page reappears.
        if (ToolbarItems.Count == 0)
        {
            ToolbarItems.Add(new ToolbarItem
            {
                Command = viewModel.SubmitAttemptCommand,
                IconImageSource = new FontImageSource
                {
                    Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Microsoft.Maui.Graphics.Colors.White,
                    FontFamily = "BootstrapIcons",
                    Glyph = "\uF26F",
                    Size = 20
                }
            });
            ToolbarItems.Add(new ToolbarItem
            {
                Command = viewModel.ExitCommand,
                IconImageSource = new FontImageSource
                {
                    Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Microsoft.Maui.Graphics.Colors.White,
                    FontFamily = "BootstrapIcons",
                    Glyph = "\uF659",
                    Size = 20
                }
            });
        }
        viewModel.AppearingCommand.Execute(null);
    }

    void FilterPicker_OnSelectedIndexChanged(System.Object sender, System.EventArgs eventArgs)
    {
        if (BindingContext is not QuestionnaireAttemptReviewPageViewModel viewModel)
            return;
        viewModel.SelectedIndexChanged(sender);
    }

    void SelectableItemsView_OnSelectionChanged(System.Object sender, Microsoft.Maui.Controls.SelectionChangedEventArgs eventArgs)
    {
        if (BindingContext is not QuestionnaireAttemptReviewPageViewModel viewModel)
            return;
        viewModel.QuestionListItemSelected(sender);
    }
}
