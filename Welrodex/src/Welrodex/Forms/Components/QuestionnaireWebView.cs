/*
 * Web view for a questionnaire welcome screen. It supplies its own client handler and passes the
 * start request to the owning page, which begins or resumes the attempt.
 */
using System.Threading.Tasks;

using WELRODEX.Forms.Pages;
using WELRODEX.WebViews;

namespace WELRODEX.Forms.Components
{
    public class QuestionnaireWebView : InterfaceWebView
    {
        public bool QuestionnaireInProgress { get; set; }
        public QuestionnaireWelcomePage Owner { get; set; }

        QuestionnaireClientHandler _lcClientHandler;
        public override IHtmlWebViewClientHandler ClientHandler
        {
            get
            {
                // The handler is created once, on first read, and kept for the life of this view.
                if (_lcClientHandler == null) { _lcClientHandler = new QuestionnaireClientHandler(this); }
                return _lcClientHandler;
            }
        }

        public async Task BeginQuestionnaire()
        {
            // Without an owning page, the call does nothing.
            if (Owner == null) { return; }
            await Owner.BeginOrResumeAttempt();
}

    }
}
