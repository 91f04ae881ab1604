/*
 * Reacts when a matching choice's drop-down changes: it walks up the parent chain to the nearest
 * ContentPage, and only when that page's view model is the questions view model does it store the
 * picked value on the choice and run the drop-down command.
 */
using Welrodex.Models.ContentDatabase;
using Welrodex.ViewModels.QuestionnairePages;
using Microsoft.Maui.Controls;
using Welrodex.Services;

namespace Welrodex.Templates;

public partial class MatchingQuestionChoiceTemplate : ResourceDictionary
{
    public MatchingQuestionChoiceTemplate()
    {
        InitializeComponent();
    }

    private void OnSelectionChange(object sender, EventArgs e)
    {
        if (sender is not Picker picker)
        {
            return;
        }

        if (picker.BindingContext is not QuestionChoice choice)
        {
            return;
        }

        // Get the page from the Picker's parent chain
        var page = FindParentPage(picker);
        // Without that view model the selection is neither saved nor reported.
        if (page?.BindingContext is not QuestionnaireQuestionsPageViewModel viewModel)
        {
            return;
        }
        // Save the answer in the QuestionChoice object
        string selectedValue = picker.SelectedItem?.ToString();
        // A cleared picker (null SelectedItem) stores null.
        choice.SavedAnswer = selectedValue;

        // Call the ViewModel's command
        viewModel.DropdownChoiceChangedCommand?.Execute(choice);
    }
    // Utility method to find the parent page of a visual element
    private static ContentPage FindParentPage(Element element)
    {
        Element parent = element.Parent;
        // Returns the nearest ContentPage ancestor, or null at the tree root.
        while (parent != null)
        {
            if (parent is ContentPage page)
            {
                return page;
            }
            parent = parent.Parent;
        }

        return null;
    }
}
