/*
 * Picks the item template for a question choice. Checkbox questions, and any unlisted type, use
 * the checkbox template, while matching and sequencing share the matching template. Items that are
 * not a QuestionChoice get no template.
 */
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Selectors;

public class QuestionChoiceDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate? CheckboxTemplate { get; set; }
    public DataTemplate? MatchingTemplate { get; set; }

    protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
    {
        if (item is not QuestionChoice questionChoice) return null;

        return questionChoice.Type switch
        {
            QuestionTypes.Checkbox => CheckboxTemplate,
            QuestionTypes.Matching or QuestionTypes.Sequencing => MatchingTemplate,
            _ => CheckboxTemplate
        };
    }
}
