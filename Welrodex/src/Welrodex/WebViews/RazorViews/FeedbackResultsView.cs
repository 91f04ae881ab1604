namespace WELRODEX.WebViews.RazorViews
{
	using WELRODEX.Forms;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
	public class FeedbackResultsView : FeedbackResultsViewBase
	{
public bool Model {get;set;}

public override void Execute()
{
WriteLiteral("\n");

WriteLiteral("<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n\n\t\n\t <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(" >\n\t \t<a");

WriteLiteral(" href=\"javascript:goToMainPage();\"");

WriteLiteral(" role=\"button\"");

WriteLiteral(" class=\"forcedBackButton ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar-back-" +
"btn ui-icon-carat-l ui-btn-icon-left\"");

WriteLiteral(" >Back</a>\n\t\t<p>Feedback</p>\n\t </div>\n\n\t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(" style=\'text-align:center\'");

WriteLiteral(">\n\t\t<div");

WriteLiteral(" class=\"modularPageWrapper\"");

WriteLiteral(">\n\n");

            
            #line 16 "..\..\WebViews\RazorViews\FeedbackResultsView.cshtml"
  
		string imageFile = "./images/" + (Model ? "success" : "error") + "-icon.png";
	
            
            #line default
            #line hidden
WriteLiteral("\n\n    \t \t<div");

WriteLiteral(" id=\"feedbackResultImageContainer\"");

WriteLiteral(">\n    \t \t\t<img");

WriteLiteral(" id=\"feedbackResultImage\"");

WriteLiteral(" /> \n    \t \t\t<style>\n    \t \t\t\t#feedbackResultImage\n    \t \t\t\t{ \n\t\t\t\t\t\tcont" +
"ent:url(");

            
            #line 22 "..\..\WebViews\RazorViews\FeedbackResultsView.cshtml"
						   Write(imageFile);

            
            #line default
            #line hidden
WriteLiteral(");\n    \t \t\t\t}\n    \t \t\t</style>\n    \t \t</div> \n    \t \t \n\t\t\t<div");

WriteLiteral(" class=\"dynamicFontSizeElement\"");

WriteLiteral(">\n");

            
            #line 28 "..\..\WebViews\RazorViews\FeedbackResultsView.cshtml"
  
				if(Model)
				{
					
            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<span>\n\t\t\t\t\t\tThank you for your feedback. \n\t\t\t\t\t\t<br /> \n\t\t\t\t\t" +
"\tAn agent will review your submission shortly.\n\t\t\t\t\t</span>\n");

            
            #line 36 "..\..\WebViews\RazorViews\FeedbackResultsView.cshtml"
				}
				else
				{
					
            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<span>\n\t\t\t\t\t\tYour feedback could not be sent at this time. \n\t\t\t\t\t\t<br " +
"/> \n\t\t\t\t\t\tPlease try again later.\n\t\t\t\t\t</span>\n");

            
            #line 43 "..\..\WebViews\RazorViews\FeedbackResultsView.cshtml"
				}
			
            
            #line default
            #line hidden
WriteLiteral("\t\t\t</div>\n\n\t\t</div>\n\t </div>\n\n</div>\n\n");

        }
	}
}
