/*
 * Asks for confirmation before Back or Forward leaves a questionnaire that LCWebView reports as in
 * progress. Answering Yes, or having no questionnaire in progress, passes on to the base
 * navigation, which still applies its lock checks.
 */
using WELRODEX.Data.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
	[XamlFilePath("Pages/LearningCourse/LearningCourseQuestionnairePage.xaml")]
	public partial class LearningCourseQuestionnairePage : LearningCourseNavigationInterfacePage
	{
		public LearningCourseQuestionnairePage(string src) : base(src)
		{
		}

    protected override async void OnBackTap(object sender)
    {            
      if(LCWebView.QuestionnaireInProgress)
      {
        // Answering No leaves the user on the page; the base handler is async void, so it is
        // started but not awaited.
        var result = await DisplayAlert("Navigation", "Your progress will not be saved if you navigate away from this page. Are you sure you want to continue?", "Yes", "No");
        if(result)
        {
          base.OnBackTap(sender);
        }
      }
      else
      {
        base.OnBackTap(sender);
      }
    
    }

    protected override async void OnForwardTap(object sender)
    {
      if (LCWebView.QuestionnaireInProgress)
      {
        var result = await DisplayAlert("Navigation", "Your progress will not be saved if you navigate away from this page. Are you sure you want to continue?", "Yes", "No");
        if (result)
        {
          base.OnForwardTap(sender);
        }
      }
      else
      {
        base.OnForwardTap(sender);
      }
    }
  }
}
