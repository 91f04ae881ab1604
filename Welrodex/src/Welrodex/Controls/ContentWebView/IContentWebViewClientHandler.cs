/*
 * ContentWebViewClient calls InterceptClientRequest with each URL it intercepts. The Assign
 * methods let each kind of web view register itself, as LearningCourseWebView and
 * QuestionnaireWebView do.
 */
using Welrodex.Exceptions;
using Welrodex.Controls;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Generic;
using Welrodex.Utilities;
using Welrodex.Services.Generic;
using Welrodex.Services.GlobalDatabase;

namespace Welrodex.Controls.ContentWebView;

public interface IContentWebViewClientHandler
{
    void AssignFormEditWebView(FormEditWebView formEditWebView);
    void AssignContentWebView(Controls.ContentWebView.ContentWebView contentWebView);
    void AssignLearningCourseWebView(LearningCourseWebView learningCourseWebView);
    void AssignQuestionnaireWebview(QuestionnaireWebView questionnaireWebView);
    /// <summary>
    /// ContentWebViewClient passes only the URL and discards the bool result.
    /// </summary>
    Task<bool> InterceptClientRequest(string url, LinkContext? ownerLink = null);
}
