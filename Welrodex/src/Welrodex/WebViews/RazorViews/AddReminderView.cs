namespace WELRODEX.WebViews.RazorViews
{
    /// <summary>
    /// Class to produce the template output
    /// </summary>
    
    #line 1 "..\..\WebViews/RazorViews/AddReminderView.cshtml"
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class AddReminderView : AddReminderViewBase
    {
#line hidden
        
        #line 2 "..\..\WebViews/RazorViews/AddReminderView.cshtml"
public override void Execute()
{

            
            #line default
            #line hidden
WriteLiteral("\n");

WriteLiteral("\n<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"addReminderPage\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n \t <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(">\n \t \t<a");

WriteLiteral(" role=\"button\"");

WriteLiteral(" href=\"talraFen://LoadReminderPage?Reverse=true\"");

WriteLiteral(" class=\"ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar-back-btn ui-icon-car" +
"rat-l ui-btn-icon-left\"");

WriteLiteral(" >Back</a>\n \t \t<p>Add</p>\n \t </div>\n\t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(">\n\t\t<div");

WriteLiteral(" class=\"modularPageWrapper\"");

WriteLiteral(">\n\t\t \t<div");

WriteLiteral(" class=\"modularPageInputLabel\"");

WriteLiteral(" labelForId=\"dateReminder\"");

WriteLiteral(">\n\t\t \t\tDate:\n\t\t \t</div>\n\n\t\t \t<input");

WriteLiteral(" type=\"date\"");

WriteLiteral(" id=\"dateReminder\"");

WriteLiteral("  class=\"modularPageInput\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral("/>\n\n\t\t \t<div");

WriteLiteral(" class=\"modularPageInputLabel\"");

WriteLiteral(" labelForId=\"timeReminder\"");

WriteLiteral(">\n\t\t \t\tTime:\n\t\t \t</div>\n\n\t\t \t<input");

WriteLiteral(" type=\"time\"");

WriteLiteral(" id=\"timeReminder\"");

WriteLiteral("  class=\"modularPageInput\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral("/>\n\n\t\t \t<div");

WriteLiteral(" class=\"modularPageInputLabel\"");

WriteLiteral(" labelForId=\"titleReminder\"");

WriteLiteral(">\n\t\t \t\tTitle:\n\t\t \t</div>\n\n\t\t \t<input");

WriteLiteral(" type=\"text\"");

WriteLiteral(" id=\"titleReminder\"");

WriteLiteral(" class=\"modularPageInput\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral("/>\n\n\t\t \t<div");

WriteLiteral(" class=\"modularPageInputLabel\"");

WriteLiteral(" labelForId=\"descriptionReminder\"");

WriteLiteral(">\n\t\t \t\tDescription:\n\t\t \t</div>\n\n\t\t\t<textarea");

WriteLiteral(" cols=\"40\"");

WriteLiteral(" rows=\"8\"");

WriteLiteral(" id=\"descriptionReminder\"");

WriteLiteral(" class=\"modularPageInput\"");

WriteLiteral("></textarea>\n\n\n    \t \t<ul");

WriteLiteral(" id=\"ulAddReminder\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liAddReminder\"");

WriteLiteral(" href=\"talraFen://AddReminder?UtcDateTimeMs=x&Title=y&Description=z\"");

WriteLiteral(">Done</a></li");

WriteLiteral(">\n    \t \t</ul>\n\t\t</div>\n\t\t\t\n    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n    \t\tsetTimeout(function(){\n    \t\t\t$(\"input[requiredInput=\'true\']\").chang" +
"e(checkRequiredInput);\n    \t\t\t\n\t    \t\t$(\"#liAddReminder\").on(\'touchstart\', f" +
"unction() {\n\t    \t\t\tif(!checkAllRequiredInputs()) {\n\t    \t\t\t\talert(\'please fill" +
" all required inputs highlighted in red.\');\n\t    \t\t\t\treturn false;\n\t    \t\t\t}\n\t" +
"    \t\t\tvar href = $(this).attr(\'href\');\n\t    \t\t\tvar reminderDate = $(\"#dateRemin" +
"der\").val();\n\t    \t\t\tvar reminderTime = $(\"#timeReminder\").val();\n\t    \t\t\tvar re" +
"minderTitle = $(\"#titleReminder\").val();\n\t    \t\t\tvar reminderDescription = $(\"#descr" +
"iptionReminder\").val();\n\n\t    \t\t\t//date and time type inputs will always return a utc" +
" date according to w3c standards\n\t    \t\t\tvar utcDate = new Date(reminderDate + \'T\' +" +
" reminderTime + \'Z\');\n\t\t\t\t\tvar utcMs = utcDate.getTime();\n\n\t    \t\t\thref = href." +
"replace(\'UtcDateTimeMs=x\', \'UtcDateTimeMs=\' + utcMs);\n\t    \t\t\thref = href.replace(\'" +
"Title=y\', \'Title=\' + encodeURIComponent(reminderTitle));\n\t    \t\t\thref = href.replace(\'Description=z\', " +
"\'Description=\' + encodeURIComponent(reminderDescription));\n\n\t    \t\t\t$(this).attr(\'href\', href);\n\t\t\t\t" +
"});\n\t\t\t}, 500);\n\n\t\t\tvar checkAllRequiredInputs = function() {\n    \t\t\t$(\"input[req" +
"uiredInput=\'true\']\").trigger(\'change\');\n    \t\t\tvar numMissingInputs = $(\".missingRe" +
"quiredInput\").length;\n    \t\t\treturn numMissingInputs <= 0;\n\t\t\t}\n\n\t\t\tvar checkRequi" +
"redInput = function() {\n\t    \t\tvar value = $(this).val();\n\t    \t\tif(!value || valu" +
"e.length <= 0) {\n\t    \t\t\t$(this).addClass(\'missingRequiredInput\');\n\t    \t\t\t$(\'div[l" +
"abelForId=\"\' + $(this).attr(\'id\') + \'\"]\').addClass(\'missingRequiredInputLabel\');\n\t  " +
"  \t\t\treturn false;\n\t    \t\t}\n    \t\t\t$(this).removeClass(\'missingRequiredInput\');\n  " +
"  \t\t\t$(\'div[labelForId=\"\' + $(this).attr(\'id\') + \'\"]\').removeClass(\'missingRequired" +
"InputLabel\');\n\t    \t\treturn true;\n\t\t\t}\n\n\t\t</script>\n\t </div>\n</div>\n");


#line 4 "..\..\WebViews/RazorViews/AddReminderView.cshtml"
     
}

            
            #line default
            #line hidden
        }
    }
#pragma warning restore 1591
