// Client handler of a questionnaire's welcome web view: BeginQuestionnaire starts or resumes the attempt, the rest goes to the default handler.
using System.Threading.Tasks;
using WELRODEX.Constants;
using WELRODEX.Forms;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;

namespace WELRODEX.WebViews
{
    public class QuestionnaireClientHandler : WelrodexWebViewClientHandler
    {
        private readonly QuestionnaireWebView questionnaireWebView;

        public QuestionnaireClientHandler(QuestionnaireWebView view) : base(view, App.installer.InstallLocation)
        {
            questionnaireWebView = view;
        }

        public override async Task<bool> InterceptClientRequest(string strUrl)
        {
            var parser = new UrlActionParser(strUrl);
            var protocol = parser.Protocol.ToLowerInvariant();
            if ((protocol == "app" || protocol == "edivo" || protocol == "talrafen") && parser.Action == Actions.BeginQuestionnaire)
            {
                // The task returned by OnUIThread is awaited before true is returned for the
                // request.
                await OnUIThread(questionnaireWebView.BeginQuestionnaire);
                return true;
            }
            return await base.InterceptClientRequest(strUrl);
        }
    }
}
