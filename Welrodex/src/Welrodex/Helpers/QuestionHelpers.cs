/*
 * Converts a stored Question into the choice objects the questionnaire pages render. The two
 * multiple-choice builders read answers A–F, drop blank ones, and clean each text by unescaping
 * escape sequences, trimming, then decoding HTML entities. One returns CheckChoiceView items that
 * each wrap a QuestionChoice; the other returns bare QuestionChoice models. The matching builder
 * gives every choice the full list of answers as its dropdown options.
 */
using Welrodex.Models.ContentDatabase;
using Welrodex.Pages.QuestionnairePages;
using System.Text.RegularExpressions;
using System.Web;

namespace Welrodex.Helpers;

public static class QuestionHelpers
{
    /// <summary>Parses a question's stored choice data into CheckChoiceView objects for rendering.</summary>
    public static List<CheckChoiceView> BuildCheckChoiceViews(Question question)
    {
        // A question without multiple-choice data yields an empty list rather than null.
        MultipleChoiceQuestion? choiceQuestion = question.MultipleChoiceQuestion;
        if (choiceQuestion == null)
        {
            return [];
        }

        // Missing answers become empty strings and are then filtered out, but each remaining
        // answer keeps its letter, so a blank C gives choices A, B and D. Trim runs before
        // HtmlDecode, so whitespace that appears only after decoding entities is kept. A malformed
        // escape sequence makes Regex.Unescape throw.
        return new Dictionary<string, string?>
        {
            ["A"] = choiceQuestion.MultipleChoiceQuestionAnswerA ?? string.Empty,
            ["B"] = choiceQuestion.MultipleChoiceQuestionAnswerB ?? string.Empty,
            ["C"] = choiceQuestion.MultipleChoiceQuestionAnswerC ?? string.Empty,
            ["D"] = choiceQuestion.MultipleChoiceQuestionAnswerD ?? string.Empty,
            ["E"] = choiceQuestion.MultipleChoiceQuestionAnswerE ?? string.Empty,
            ["F"] = choiceQuestion.MultipleChoiceQuestionAnswerF ?? string.Empty,
        }
        .Where(c => !string.IsNullOrEmpty(c.Value))
        .Select(choice => new CheckChoiceView
        {
            QuestionId = question.QuestionId,
            ChoiceText = HttpUtility.HtmlDecode(Regex.Unescape(choice.Value!).Trim()),
            LetterValue = choice.Key,
            GradeImmediately = question.GradeImmediately,
            CorrectValue = choiceQuestion.MultipleChoiceQuestionCorrectAnswer,
            HasAttemptsRemaining = question.HasAttemptsRemaining,
            ChoiceModel = new QuestionChoice
            {
                QuestionId = question.QuestionId,
                LetterValue = choice.Key,
                CorrectValue = choiceQuestion.MultipleChoiceQuestionCorrectAnswer,
                GradeImmediately = question.GradeImmediately,
                HasAttemptsRemaining = question.HasAttemptsRemaining,
                ReadOnly = question.ReadOnly,
                ChoiceText = HttpUtility.HtmlDecode(Regex.Unescape(choice.Value!).Trim()),
            }
        }).ToList();
    }

    /// <summary>Parses a question's stored choice data into QuestionChoice model objects (e.g. for rehydrating state).</summary>
    public static List<QuestionChoice> BuildCheckChoiceModels(Question question)
    {
        // Uses the same filtering and text cleaning as BuildCheckChoiceViews, but also sets
        // QuestionType on each model, which the nested ChoiceModel built there does not.
        MultipleChoiceQuestion? choiceQuestion = question.MultipleChoiceQuestion;
        if (choiceQuestion == null)
        {
            return [];
        }

        return new Dictionary<string, string?>
        {
            ["A"] = choiceQuestion.MultipleChoiceQuestionAnswerA ?? string.Empty,
            ["B"] = choiceQuestion.MultipleChoiceQuestionAnswerB ?? string.Empty,
            ["C"] = choiceQuestion.MultipleChoiceQuestionAnswerC ?? string.Empty,
            ["D"] = choiceQuestion.MultipleChoiceQuestionAnswerD ?? string.Empty,
            ["E"] = choiceQuestion.MultipleChoiceQuestionAnswerE ?? string.Empty,
            ["F"] = choiceQuestion.MultipleChoiceQuestionAnswerF ?? string.Empty,
        }
        .Where(c => !string.IsNullOrEmpty(c.Value))
        .Select(choice => new QuestionChoice()
        {
            QuestionId = question.QuestionId,
            QuestionType = question.QuestionType,
            ChoiceText = HttpUtility.HtmlDecode(Regex.Unescape(choice.Value!).Trim()),
            LetterValue = choice.Key,
            GradeImmediately = question.GradeImmediately,
            CorrectValue = choiceQuestion.MultipleChoiceQuestionCorrectAnswer,
            HasAttemptsRemaining = question.HasAttemptsRemaining,
            ReadOnly = question.ReadOnly,
        }).ToList();
    }

    /// <summary>Parses a matching question's choice data into QuestionChoice model objects for the matching UI.</summary>
    public static List<QuestionChoice> BuildMatchingChoiceModels(Question question)
    {
        List<MatchingQuestionChoice> matchingChoices = question.MatchingQuestionChoices;
        // An empty choice list returns an empty result.
        if (matchingChoices.Count == 0)
        {
            return [];
        }

        // Built once and shared by every returned choice, so all dropdowns offer the same answers
        // in choice order, duplicates included. Each row's CorrectAnswer is therefore one of its
        // own options.
        List<string> choices = question.MatchingQuestionChoices.Select(choice => choice.MatchingQuestionChoiceAnswer).ToList();
        // Choice text is cleaned with MatchingQuestionPage.Unescape, then trimmed and
        // HTML-decoded.
        return matchingChoices.Select(choice => new QuestionChoice
        {
            QuestionId = question.QuestionId,
            ChoiceText = HttpUtility.HtmlDecode(MatchingQuestionPage.Unescape(choice.MatchingQuestionChoiceText).Trim()),
            QuestionType = question.QuestionType,
            CorrectAnswer = choice.MatchingQuestionChoiceAnswer,
            DropdownChoices = choices
        }).ToList();
    }
}
