/*
 * Learning-course web view that creates one LearningCourseClientHandler bound to itself on first
 * access and keeps a QuestionnaireInProgress flag for other code to set and read.
 */
using WELRODEX.Abstractions;
using WELRODEX.Utilities;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.WebViews;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class LearningCourseWebView : InterfaceWebView
    {
        public bool QuestionnaireInProgress { get; set; }

        private LearningCourseClientHandler _lcClientHandler;
        public override IHtmlWebViewClientHandler ClientHandler
        {
            get
            {
                return _lcClientHandler ?? (_lcClientHandler = new LearningCourseClientHandler(this));
            }
        }
    }
}
