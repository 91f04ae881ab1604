/*
 * Lists questionnaire states with explicit ints, so stored numbers stay stable.
 */
namespace Welrodex.Models.Enums;

public enum QuestionnaireState
{
    NotStarted = 0,
    Incomplete = 1,
    Fail = 2,
    Success = 3,
    Blank = 4,
    InProgress = 5,
    Passed = 6,
    Failed = 7,
}
