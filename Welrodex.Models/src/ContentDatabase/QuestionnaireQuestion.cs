using System.Linq;

namespace Welrodex.Models.ContentDatabase;

/// <summary>
/// This class is an example of composition in our project.
/// It consolidates information from multiple other models into a single model representation.
/// </summary>
public class QuestionnaireQuestion
{
    public Question Question { get; set; }
    public Questionnaire Questionnaire { get; set; }
    public int QuestionPosition { get; set; }
    public int TotalQuestions { get; set; }
    public string QuestionsSignature { get; set; }
    public bool IsLastQuestion => QuestionPosition >= TotalQuestions;
}
