/*
 * Stores one quiz result as a SQLite row and passes add, update, delete and existence checks to
 * QuestionnaireScoreLib. The related Questionnaire is looked up lazily, and CacheProperties can
 * preload it asynchronously so that later reads of QuestionnaireName need no synchronous lookup.
 * Static helpers average a list of scores.
 */
using System;
using SQLite;
using System.Collections.Generic;
using WELRODEX.Data.Lib;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Abstractions;

namespace WELRODEX.Data.Models
{
    public class QuestionnaireScore : ISortableByText 
    {
        public QuestionnaireScore()
        {
            QuestionnaireScoreId = Guid.Empty;
        }

        [SQLite.PrimaryKey]
        public Guid QuestionnaireScoreId { get; set; }
        public Guid QuestionnaireId { get; set; }
        public Guid QuestionnaireAttemptId { get; set; }
        public Guid CategoryId { get; set; }
        public float Score { get; set; }
        public bool ScoreSent { get; set; }
        public bool IsPreTest { get; set; }

        /// <summary>
        /// The cast truncates, so 87.9 is shown as "87%".
        /// </summary>
        public string DisplayScore { get { return string.Format ("{0}%", (int)this.Score); } }

        public Guid Add()
        {
            return QuestionnaireScoreLib.AddQuestionnaireScore (this);
        }

        public async Task<Guid> AddAsync()
        {
            return await QuestionnaireScoreLib.AddQuestionnaireScoreAsync (this);
        }

        /// <summary>
        /// Calls the same library method as Add.
        /// </summary>
        public Guid Update()
        {
            return QuestionnaireScoreLib.AddQuestionnaireScore (this);
        }

        public void Delete()
        {
            QuestionnaireScoreLib.DeleteQuestionnaireScore (this);
        }

        public bool Exists()
        {
            return QuestionnaireScoreLib.QuestionnaireScoreExists (this);
        }

        private Questionnaire _questionnaire;
        public Questionnaire Questionnaire
        {
            get
            {
                if (_questionnaire != null) return _questionnaire;
                // A null result is not cached, so the lookup runs again on the next read.
                return _questionnaire = QuestionnaireLib.GetQuestionnaire (this.QuestionnaireId);
            }
        }

        public async Task CacheProperties()
        {
            _questionnaire = await QuestionnaireLib.GetQuestionnaireAsync (this.QuestionnaireId);
        }

        public string QuestionnaireName {
            get {
                // Gives an empty string when no questionnaire is found, so sorting by this text
                // never meets null.
                return this.Questionnaire?.QuestionnaireName ?? string.Empty;
            }
        }

        public string TextToSort
        {
            get { return QuestionnaireName; }
        }

        /// <summary>
        /// Plain mean of the scores: 80, 60 and 70 give 70. A null or empty list gives 0, which
        /// avoids dividing by zero.
        /// </summary>
        public static float CalculateOverallExamsScore(List<QuestionnaireScore> scores)
        {
            if(scores==null || scores.Count <= 0) return 0;
            return scores.Sum (s => s.Score) / scores.Count;
        }

        public static async Task<float> GetOverallExamsScore()
        {
            // Averages whatever list GetAllHighestRecordedQuestionnaireScoresAsync returns.
            return CalculateOverallExamsScore (await QuestionnaireScoreLib.GetAllHighestRecordedQuestionnaireScoresAsync ());
        }
    }
}
