/*
 * A ContentWebView bound to a QuestionnairePage. It registers with a client handler when built,
 * and BeginQuestionnaire delegates to the page.
 */
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Generic;
using Welrodex.Pages.QuestionnairePages;
using Welrodex.Services.Generic;
using Welrodex.Utilities;
using Welrodex.Services.ContentDatabase;

namespace Welrodex.Controls.ContentWebView;

public class QuestionnaireWebView : ContentWebView
{
    /// <summary>
    /// Because the property is required, object initializers must set it. That assignment runs
    /// after the constructor body, so the property is still unset inside the constructor.
    /// </summary>
    public required QuestionnairePage QuestionnairePage { get; set; }
    
    public sealed override IContentWebViewClientHandler ClientHandler => new ContentWebViewClientHandler();
    public QuestionnaireWebView()
    {
        ClientHandler.AssignQuestionnaireWebview(this);
    }

    public async Task BeginQuestionnaire()
    {
        // This method only awaits the page's BeginOrResumeAttempt.
        await QuestionnairePage.BeginOrResumeAttempt();
    }
}
