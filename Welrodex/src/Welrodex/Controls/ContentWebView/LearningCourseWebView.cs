/*
 * A ContentWebView that registers itself with a client handler when it is built. It also carries a
 * settable QuestionnaireInProgress flag.
 */
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Generic;
using Welrodex.Services.Generic;
using Welrodex.Utilities;
using Welrodex.Services.ContentDatabase;

namespace Welrodex.Controls.ContentWebView;

public class LearningCourseWebView : ContentWebView
{
    public bool QuestionnaireInProgress { get; set; }

    public sealed override IContentWebViewClientHandler ClientHandler => new ContentWebViewClientHandler();
    
    public LearningCourseWebView()
    {
        // ClientHandler is a sealed override, so no subclass can change which handler this
        // constructor call reaches.
        ClientHandler.AssignLearningCourseWebView(this);
    }
}
