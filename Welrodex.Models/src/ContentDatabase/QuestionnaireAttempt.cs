/*
 * Holds one run through a questionnaire: the question array, the pools, the last viewed question,
 * a timer and a lazily created state object, and converts it to and from JSON. Because the class
 * opts in, Newtonsoft writes only members marked JsonProperty, leaving out QuestionnaireId,
 * LinkId, NumQuestionsRequested and State.
 */
using Welrodex.Models.Generic;
using System;
using System.Linq;
using System.Text.Json;
using Newtonsoft.Json;

namespace Welrodex.Models.ContentDatabase;

[JsonObject(MemberSerialization.OptIn)]
public class QuestionnaireAttempt
{
    public QuestionnaireAttempt() { }

    /// <summary>
    /// Every attempt built this way gets a fresh Guid; numQuestionsRequested is stored as passed,
    /// -1 when omitted.
    /// </summary>
    public QuestionnaireAttempt(Questionnaire? questionnaire, int numQuestionsRequested = -1)
    {
        Questionnaire = questionnaire;
        QuestionnaireAttemptId = Guid.NewGuid();
        NumQuestionsRequested = numQuestionsRequested;
    }

    [JsonProperty]
    public Guid QuestionnaireAttemptId { get; set; }
    public Guid QuestionnaireId { get; set; }
    public Guid LinkId { get; set; }

    [JsonProperty] public Question[] Questions { get; set; } = Array.Empty<Question>();
    [JsonProperty] public Question? LastViewedQuestion { get; set; }
    [JsonProperty] public Question[] NextPoolCache { get; set; } = Array.Empty<Question>();
    [JsonProperty] public Question[] OriginalPool { get; set; } = Array.Empty<Question>();
    [JsonProperty] public Questionnaire? Questionnaire { get; set; }

    [JsonProperty]
    public Welrodex.Models.Generic.Timer? Timer { get; set; }

    [SQLite.Ignore]
    public int NumQuestionsRequested { get; set; }

    private QuestionnaireAttemptState? _state;

    public QuestionnaireAttemptState State
    {
        get
        {
            // Created on first read and then reused, so all callers share one state bound to this
            // attempt.
            return _state ??= new QuestionnaireAttemptState(this);
        }
    }

    /// <summary>
    /// Returns -1 on an empty array, otherwise the index from List.IndexOf, which is also -1 when
    /// the question is absent.
    /// </summary>
    public int IndexOf(Question question)
    {
        if (Questions.Length == 0)
        {
            return -1;
        }

        return Questions.ToList().IndexOf(question);
    }
}

public static class QuestionnaireAttemptExtensions
{
    public static string ToJson(this QuestionnaireAttempt attempt)
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(attempt, Newtonsoft.Json.Formatting.Indented);
    }

    /// <summary>
    /// Throws a plain Exception when deserialization yields null, for example on the JSON text
    /// null.
    /// </summary>
    public static QuestionnaireAttempt FromJson(string questionnaireAttemptString)
    {
        return System.Text.Json.JsonSerializer.Deserialize<QuestionnaireAttempt>(questionnaireAttemptString)
               ?? throw new Exception();
    }
}
