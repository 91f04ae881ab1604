using System;
using System.Collections.Generic;
using System.IO;
using WELRODEX.WebViews;
using WELRODEX.WebViews.RazorViews;
using WELRODEX.Forms;
using WELRODEX.Data.Models;

#pragma warning disable 1591

namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using WELRODEX.Data.Lib;
    using WELRODEX.Forms;
    using WELRODEX.WebViews;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class RateSelectionView : RateSelectionViewBase
    {
#line hidden
        
#line 3 "WebViews/RazorViews/RateSelectionView.cshtml"
public string Model {get; set;}

#line default
#line hidden

public static System.Action<TextWriter> CreateRateDDL(string ddlId, string placeholderText, List<Role> roles) 
{
	
	return  @__razor_helper_writer => {
		
		string goButtonId = ddlId + "GoBtn";

WriteLiteralTo(__razor_helper_writer, "\t\t\t<tr");

WriteLiteralTo(__razor_helper_writer, " class=\"rateSelectionControlGroup\"");

WriteLiteralTo(__razor_helper_writer, "> \n\t\t\t\t<td>\n");

WriteLiteralTo(__razor_helper_writer, "\t\t\t\t\t");

#line 35 "WebViews/RazorViews/RateSelectionView.cshtml"
   
    WriteTo(__razor_helper_writer, WELRODEX.WebViews.RazorViews.RateSelectionView.CreateRateDDL(ddlId, placeholderText, roles, string.Empty, goButtonId));

#line default
#line hidden
WriteLiteralTo(__razor_helper_writer, "\n\n\t\t\t\t    <div");

WriteLiteralTo(__razor_helper_writer, " class=\"buttonControlCell phoneContent\"");

WriteLiteralTo(__razor_helper_writer, ">\n\t\t\t\t\t\t<a");

WriteLiteralTo(__razor_helper_writer, " href=\"\"");

WriteAttributeTo(__razor_helper_writer, "class", " class=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)goButtonId, false), Tuple.Create(" ", (object)"rateGoButton", true), Tuple.Create(" ", (object)"ui-btn", true), Tuple.Create(" ", (object)"ui-icon-none", true), Tuple.Create(" ", (object)"ui-state-disabled", true)));
WriteLiteralTo(__razor_helper_writer, " style=\"font-size: 1.2em\"");

WriteLiteralTo(__razor_helper_writer, ">Go</a>\n\t\t\t\t    </div>\n\t\t\t\t</td>\n\t\t\t\t<td");

WriteLiteralTo(__razor_helper_writer, " class=\"tabletContent\"");

WriteLiteralTo(__razor_helper_writer, " style=\"width:20%\"");

WriteLiteralTo(__razor_helper_writer, ">\n\t\t\t\t    <div");

WriteLiteralTo(__razor_helper_writer, " class=\"buttonControlCell\"");

WriteLiteralTo(__razor_helper_writer, ">\n\t\t\t\t\t\t<a");

WriteLiteralTo(__razor_helper_writer, " href=\"\"");

WriteAttributeTo(__razor_helper_writer, "class", " class=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)goButtonId, false), Tuple.Create(" ", (object)"rateGoButton", true), Tuple.Create(" ", (object)"ui-btn", true), Tuple.Create(" ", (object)"ui-icon-none", true), Tuple.Create(" ", (object)"ui-state-disabled", true)));
WriteLiteralTo(__razor_helper_writer, " style=\"font-size: 1.2em\"");

WriteLiteralTo(__razor_helper_writer, ">Go</a>\n\t\t\t\t    </div>\n\t\t\t\t</td>\n\t\t\t</tr>\n");
WriteLiteralTo(__razor_helper_writer, "\t\t\t<script");

WriteLiteralTo(__razor_helper_writer, " type=\"text/javascript\"");

WriteLiteralTo(__razor_helper_writer, ">\n\n\t\t\t\t$(\".");

WriteTo(__razor_helper_writer, goButtonId);

WriteLiteralTo(__razor_helper_writer, "\").click(function() {\n\t\t\t\t\tvar activeDdl = $($(this).closest(\"tr\").find(\"select[isactive='true']\").get(0));\n\t\t\t\t\tvar ddlVal = activeDdl.val();\n\n\t\t\t\t\tif(!ddlVal || ddlVal.length <=0) return;\n\n\t\t\t\t\tvar hrefCall = \"eDivo://SaveRoleSelectionAndAccept?RoleId=\" + ddlVal;\n\t\t\t\t\twindow.location.href = hrefCall;\n\t\t\t\t});\n\t\t\t</script>\n");
	};

}



public static System.Action<TextWriter> CreateRateDDL(string ddlId, string placeholderText, List<Role> roles, string parentddlId, string goButtonId) 
{
	
	return  @__razor_helper_writer => {
		
		bool isChild = !String.IsNullOrEmpty(parentddlId);
		var ddCss = isChild ? "display:none;" : String.Empty;

WriteLiteralTo(__razor_helper_writer, "\t\t    <div");

WriteLiteralTo(__razor_helper_writer, " class=\"ddlControlCell\"");

WriteAttributeTo(__razor_helper_writer, "style", " style=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)ddCss, false)));
WriteLiteralTo(__razor_helper_writer, ">\n\t    \t\t<select");

WriteAttributeTo(__razor_helper_writer, "name", " name=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)ddlId, false)));

WriteAttributeTo(__razor_helper_writer, "id", " id=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)ddlId, false)));
WriteLiteralTo(__razor_helper_writer, " class=\"ddlControlCell\"");

WriteAttributeTo(__razor_helper_writer, "isactive", " isactive=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)new System.Action<TextWriter>(__razor_attribute_value_writer => {


#line 76 "WebViews/RazorViews/RateSelectionView.cshtml"
                           WriteTo(__razor_attribute_value_writer, (!isChild).ToString().ToLowerInvariant());

#line default
#line hidden
}), false)));
WriteLiteralTo(__razor_helper_writer, ">\n");

 if(!String.IsNullOrEmpty(placeholderText)) {

WriteLiteralTo(__razor_helper_writer, "\t\t\t\t\t\t<option");

WriteLiteralTo(__razor_helper_writer, " value=\"\"");

WriteLiteralTo(__razor_helper_writer, ">");

            WriteTo(__razor_helper_writer, placeholderText);

WriteLiteralTo(__razor_helper_writer, "</option>\n");

 }

WriteLiteralTo(__razor_helper_writer, "\t\t\t\t\t");

 foreach(Role role in roles) { 

WriteLiteralTo(__razor_helper_writer, "\t\t\t\t\t\t<option");

WriteAttributeTo(__razor_helper_writer, "value", " value=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)role.RoleId.ToString(), false)));
WriteLiteralTo(__razor_helper_writer, ">");

            WriteTo(__razor_helper_writer, role.RoleName);

WriteLiteralTo(__razor_helper_writer, "</option>\n");

 } 

WriteLiteralTo(__razor_helper_writer, "\t\t\t\t</select>\n\n");

 
 		foreach(Role role in roles) { 
			var childrenRoles = role.GetChildrenRoles();
			if(childrenRoles != null && childrenRoles.Count > 0) {

#line default
#line hidden
WriteTo(__razor_helper_writer, 
					WELRODEX.WebViews.RazorViews.RateSelectionView.CreateRateDDL("ddl_" + role.RoleId.ToString(), " - Occupation - ", childrenRoles, ddlId, goButtonId));

#line 97 "WebViews/RazorViews/RateSelectionView.cshtml"
				
			}
		} 

#line default
#line hidden

WriteLiteralTo(__razor_helper_writer, "\t\t    </div>\n");
WriteLiteralTo(__razor_helper_writer, "\t\t\t<script");

WriteLiteralTo(__razor_helper_writer, " type=\"text/javascript\"");

WriteLiteralTo(__razor_helper_writer, ">\n\t\t\t\t$(\"#");

WriteTo(__razor_helper_writer, ddlId);

WriteLiteralTo(__razor_helper_writer, "\").change(function() {\n\t\t\t\t\tvar val = $(this).val();\n\n\t\t\t\t\t$(this).closest(\"div.ddlControlCell\").find(\"div.ddlControlCell\").hide();\n\t\t\t\t\t$(this).closest(\"td\").find(\"select\").attr(\"isactive\", false);\n\n\t\t\t\t\tif(!val || val.length <=0) {\n\t\t\t\t\t\t$(\".");

WriteTo(__razor_helper_writer, goButtonId);

WriteLiteralTo(__razor_helper_writer, "\").addClass(\"ui-state-disabled\");\n\t\t\t\t\t} else {\n\t\t\t\t\t\tvar ddlForRole = $(\"#ddl_\" + val);\n\n\t\t\t\t\t\tif(ddlForRole.length > 0) {\n\n\t\t\t\t\t\t\tddlForRole.closest(\"div.ddlControlCell\").show();\n\n\t\t\t\t\t\t\tif(ddlForRole.val() &&  ddlForRole.val().length > 0) {\n\t\t\t\t\t\t\t\t$(\".");

WriteTo(__razor_helper_writer, goButtonId);

WriteLiteralTo(__razor_helper_writer, "\").removeClass(\"ui-state-disabled\");\n\t\t\t\t\t\t\t\tddlForRole.attr(\"isactive\", true);\n\t\t\t\t\t\t\t} else {\n\t\t\t\t\t\t\t\t$(\".");

WriteTo(__razor_helper_writer, goButtonId);

WriteLiteralTo(__razor_helper_writer, "\").addClass(\"ui-state-disabled\");\n\t\t\t\t\t\t\t}\n\n\n\t\t\t\t\t\t} else {\n\t\t\t\t\t\t\t$(this).attr(\"isactive\", true);\n\t\t\t\t\t\t\t$(\".");

WriteTo(__razor_helper_writer, goButtonId);

WriteLiteralTo(__razor_helper_writer, "\").removeClass(\"ui-state-disabled\");\n\t\t\t\t\t\t}\n\t\t\t\t\t}\n\t\t\t\t});\n\n\t\t\t</script>\n");

	};

}
public override void Execute()
{
WriteLiteral("\n");
WriteLiteral("<html>\n<head>  \n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n\n    <script");

WriteAttribute("src", " src=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)"./jquery/", true), Tuple.Create("", (object)WELRODEX.Forms.App.jQueryVersion, false), Tuple.Create("", (object)".js", true)));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCr" +
"ossDomainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)"./jquery/", true), Tuple.Create("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), Tuple.Create("", (object)".js", true)));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)"./jquery/css/", true), Tuple.Create("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), Tuple.Create("", (object)".css", true)));

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");

 if(WELRODEX.Forms.App.IncludeJqeryMigrationAgent) { 

WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)"./jquery/", true), Tuple.Create("", (object)WELRODEX.Forms.App.jQueryMigrationAgent, false), Tuple.Create("", (object)".js", true)));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

 } 

WriteLiteral("\n\t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./jquery/css/theme-classic.css\"");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n\n");

 if(WELRODEX.Settings.ApplicationSettings.AppType == WELRODEX.Settings.ApplicationSettings.ApplicationType.Navigation) { 

WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");

 } else if(WELRODEX.Settings.ApplicationSettings.AppType == WELRODEX.Settings.ApplicationSettings.ApplicationType.LearningCourse) { 

WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");

 } 

WriteLiteral("\n");

 if(!String.IsNullOrEmpty(WELRODEX.Settings.ApplicationSettings.MainCssFile)) { 
var cssFilePath = "." + WELRODEX.Settings.ApplicationSettings.MainCssFile;

WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", 
Tuple.Create(Tuple.Create("", (object)cssFilePath, false)));
WriteLiteral(" > \n");

 } 

WriteLiteral("\n\n\t<script");

WriteLiteral(" src=\"./fastclick/fastclick.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\t\t$(function() {  FastClick.attach(document.body); });\n\t</script>\n\n\n\t<styl" +
"e>\n\n\t\t#backCover\n\t\t{\n\t\t\twidth: 100%;\n\t\t\theight: 100%;  \n\t\t\tposition: fixed;\n" +
"\t\t\ttop: 0;\n\t\t\tleft: 0;\n\t\t\tbottom: 0;\n\t\t\tright: 0;\n\t\t\tz-index: 0;\n\t\t}\n\n\t\t#ma" +
"inPage, #backCover\n\t\t{\n\t\t\tbackground: url(\"");

#line default
#line hidden
Write(Model);

WriteLiteral("\");\n\t\t\tbackground-repeat:no-repeat;\n\t\t\tbackground-position: center center;" +
"\n\t\t\t-webkit-background-size: cover;\n\t\t\t-moz-background-size: cover;\n\t\t\t-o-backgro" +
"und-size: cover;\n\t\t\tbackground-size: cover;\n\t\t}\n\t\t\t\n\t</style>\n\n\n\n</head>\n\n<body>\n\n");

 if(WELRODEX.Utilities.WelrodexShared.IsAndroid) { 

WriteLiteral("    \t<div");

WriteLiteral(" id=\"backCover\"");

WriteLiteral("></div>\n");

 } 

WriteLiteral("    <div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"mainPage\"");

WriteLiteral(" class=\"ui-responsive-panel\"");

WriteLiteral(">\n\n    \t<table");

WriteLiteral(" id=\"rateSelectionTopTable\"");

WriteLiteral(" style=\"width:100%;height:100%;\"");

WriteLiteral(" cellpadding=\"0\"");

WriteLiteral(" cellspacing=\"0\"");

WriteLiteral(">\n    \t\t<tr");

WriteLiteral(" style=\"height:60px;\"");

WriteLiteral(">\n    \t\t\t<td>\n\n\t\t\t\t\t<div");

WriteLiteral(" id=\"rateSelectionMainTitle\"");

WriteLiteral(">\n\t\t\t\t\t\t<h1>Choose an item from one drop-down:</h1>\n\t\t\t\t\t</div>\n    \t\t\t" +
"</td>\n    \t\t</tr>\n    \t\t<tr>\n    \t\t\t<td");

WriteLiteral(" style=\"vertical-align:top;\"");

WriteLiteral(">\n    \t\t\t\t<div");

WriteLiteral("  id=\"rateSelectionMainContainer\"");

WriteLiteral(" >\n\t\t\t\t\t\t<table");

WriteLiteral(" cellspacing=\"0\"");

WriteLiteral(" cellpadding=\"0\"");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n");

            
            #line 207 "WebViews/RazorViews/RateSelectionView.cshtml"
             
                var officerRoles = RoleLib.GetRolesByRoleType("1");
                var enlistedRoles = RoleLib.GetRolesByRoleType("2");
                var enlistedOIC = RoleLib.GetRolesByRoleTypes(new[] { "3", "5" });
                var officerOIC = RoleLib.GetRolesByRoleTypes(new[] { "4", "5" });

                Write(CreateRateDDL("rateDdl", " - Enlisted Rating Title - ", enlistedRoles));
			    Write(CreateRateDDL("dutyEnlistedDdl", " - Enlisted Collateral /Out of Rate Assignment - ", enlistedOIC));
			    
			    Write(CreateRateDDL("designatorDdl", " - Officer Designator Title - ", officerRoles));
				Write(CreateRateDDL("dutyOfficerDdl", " - Officer Collateral /Assignment - ", officerOIC));
			

#line default
#line hidden
WriteLiteral("\n\t\t\t\t\t\t</table>\n\t\t\t\t\t</div>\n    \t\t\t</td>\n    \t\t</tr>\n    \t</table>\n\n" +
"");

WriteLiteral("\n\n");

WriteLiteral("\t</div>\n\n</body>\n</html>\n");

}
    }
}

#pragma warning restore 1591
