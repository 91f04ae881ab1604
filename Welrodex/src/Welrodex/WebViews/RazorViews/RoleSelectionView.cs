#pragma warning disable 1591

namespace WELRODEX.WebViews.RazorViews
{
    using WELRODEX.Forms;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using WELRODEX.Settings;
    using WELRODEX.Utilities;
    using Xamarin.Forms;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class RoleSelectionView : RoleSelectionViewBase
    {

        public string Model 
        {
            get;
            set;
        }

        public override void Execute()
        {
WriteLiteral("\n");
WriteLiteral("<html>\n<head>  \n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryVersion, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCrossDomi" +
"nPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/css/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), System.Tuple.Create<string, object, bool>("", (object)".css", true)});

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");


 if(App.IncludeJqeryMigrationAgent) { 

WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMigrationAgent, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");


 } 

WriteLiteral("\t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./jquery/css/theme-classic.css\"");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n\n");


  switch(ApplicationSettings.AppType) {
    	case ApplicationSettings.ApplicationType.Modular: 

WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");


    		break;
    	case ApplicationSettings.ApplicationType.LearningCourse: 

WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");


    		break;
    }

WriteLiteral("\n");


 if(!String.IsNullOrEmpty(ApplicationSettings.MainCssFile)) { 

 string path = "." + ApplicationSettings.MainCssFile; 

WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(path), false)});

WriteLiteral(" > \n");


 } 

WriteLiteral("\n\t<script");

WriteLiteral(" src=\"./fastclick/fastclick.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\t\t$(function() {  FastClick.attach(document.body); });\n\t</script>\n\t\t\n    <script" +
"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\t\tfunction onRoleTouchStart() {\n\n\t\t\t$(\".listRoleSelectionItem\").attr(\"isSelecte" +
"d\", false);\n    \t\t$(this).attr(\"isSelected\", true);\n\n\t\t}\n\n\t\t$(window).load(functio" +
"n() {\n\t\t\t$(\".listRoleSelectionItem\").on(\"touchstart\", onRoleTouchStart);\n\t\t});\n\t</scrip" +
"t>\n\n\n\n\t<style>\n\n\t\t#backCover\n\t\t{\n\t\t\twidth: 100%;\n\t\t\theight: 100%;  \n\t\t\tposition: fi" +
"xed;\n\t\t\tz-index: 0;\n\t\t}\n\n\t\t#mainRolePage\n\t\t{\n\t\t\theight: auto !important;\n\t\t}\n\n\t\t#mai" +
"nRolePage, #backCover\n\t\t{\n\t\t\tbackground: url(\"./images/GMT/US_Navy_Logo.png\");\n\t\t\tbackgro" +
"und-repeat:no-repeat;\n\t\t\tbackground-position: 140% 50;\n\t\t\t-webkit-background-size: cover;\n\t\t" +
"\t-moz-background-size: cover;\n\t\t\t-o-background-size: cover;\n\t\t\tbackground-size: cover;\n\t\t\tt" +
"op: 0;\n\t\t\tleft: 0;\n\t\t\tbottom: 0;\n\t\t\tright: 0;\n\t\t}\n\n\t\t#mainRolePageContainer li.listRoleS" +
"electionItem\n\t\t{\n\t\t\tmargin-bottom: 15px;\n\t\t\tborder-radius: 0px;\n\t\t}\n\n\t\t#mainRolePageContai" +
"ner li.listRoleSelectionItem>a.ui-btn \n\t\t{\n\t\t\tmin-height: 35px;\n\t\t\tbackground: #e8e8e8;\n\t\t\t" +
"background-color: #e8e8e8;\n\t\t\tborder-color: #ddd;\n\t\t\tcolor: #333;\n\t\t\ttext-shadow: 0 1px 0 " +
"#f3f3f3\n\t\t}\n\n\t\t#mainRolePageContainer .listRoleSelectionItem>a>h2\n\t\t{\n\t\t\tcolor: #333;\n\t\t}" +
"\n\t\t\t\n\t\t#mainRolePageContainer .listRoleSelectionItem[isSelected=\'true\']>a>h2\n\t\t{\n\t\t\tcolor:" +
" #fff;\n\t\t}\n\n\t\t#mainRolePageContainer li.listRoleSelectionItem[isSelected=\'true\']>a.ui-btn \n\t" +
"\t{\n\t\t\tbackground: #38c;\n\t\t\tbackground-color: #38c;\n\t\t\tborder-color: #38c;\n\t\t\tcolor: #fff;" +
"\n\t\t\ttext-shadow: 0 1px 0 #059;\n\t\t\tbox-shadow: 0 0 12px #38c\n\t\t}\n\n\t\t#mainRolePageContainer\n\t" +
"\t{\n\t\t\tpadding:25px;\n\t\t\tposition: absolute;\n\t\t\ttop: 0;\n\t\t\tbottom: 0;\n\t\t\tleft: 0;\n\t\t\t" +
"right: 0;\n\t\t\t-webkit-overflow-scrolling:touch;\n\t\t}\n\n\t\t#blueScreen\n\t\t{\n\t\t\tbackground: rgba(" +
"4,43,87,0.7);\n    \t\tbackground: -webkit-linear-gradient(rgba(4,43,87,0.95), rgba(10,18,52,0.95));\n\t\t" +
"\tposition: fixed;\n\t\t\ttop: 0;\n\t\t\tbottom: 0;\n\t\t\tleft: 0;\n\t\t\tright: 0;\n\t\t}\n\n\t\t.ui-listview" +
" .ui-li-has-thumb>.ui-btn>img:first-child\n\t\t{\n\t\t\tleft: 5px;\n\t\t}\n\n\t\t#roleList\n\t\t{\n\t\t\tpadd" +
"ing-bottom:10px;\n\t\t}\n\n\t\t\t\n\t</style>\n\n\n\n\n</head>\n\n<body>\n\n");


 if(WelrodexShared.IsAndroid) { 

WriteLiteral("    \t<div");

WriteLiteral(" id=\"backCover\"");

WriteLiteral("></div>\n");


} 

WriteLiteral("\n    <div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"mainRolePage\"");

WriteLiteral(" class=\"ui-responsive-panel ui-page-theme-a\"");

WriteLiteral(">\n\t\t<div");

WriteLiteral(" id=\"blueScreen\"");

WriteLiteral(" ></div>\n\t\t<div");

WriteLiteral(" id=\"mainRolePageContainer\"");

WriteLiteral(">\n\t\t\t<div>\n\t\t\t\t<h1>Choose your ");

                                Write(ApplicationSettings.RoleLabel.ToLower());

WriteLiteral(":</h1>\n\t\t\t</div>\n\n\t\t\t<ul");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(" id=\"roleList\"");

WriteLiteral(">\n\n");


            	
            	List<WELRODEX.Data.Models.Role> allRoles = WELRODEX.Data.Lib.RoleLib.GetAllRole();

WriteLiteral("\n");


  foreach(var role in allRoles) { 

			bool isSelected = UserSettings.CurrentlySelectedRoleId.Equals(role.RoleId.ToString());

WriteLiteral("\t\t\t\t<li");

WriteLiteral("  data-icon=\"none\"");

WriteLiteral(" class=\"listRoleSelectionItem\"");

WriteAttribute("isSelected", " isSelected=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(isSelected), false)});

WriteLiteral(">\n\t\t\t\t\t<a");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"App://SaveRoleSelection?RoleId=", true), System.Tuple.Create<string, object, bool>("", (object)role.RoleId, false)});

WriteLiteral(">\t\n");


 				if(!String.IsNullOrEmpty(role.RoleImagePath)) {

WriteLiteral("\t\t\t\t\t\t\t<img");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(role.RoleImagePath), false)});

WriteLiteral("  width=\"50px\"");

WriteLiteral(" height=\"35px\"");

WriteLiteral("/>\n");


					}

WriteLiteral("\t\t\t\t\t\t<h2>");

  							Write(role.RoleName);

WriteLiteral("</h2>\n\t\t\t\t\t</a>\n\t\t\t\t</li>\n");


 } 

WriteLiteral("\t\t\t</ul>\n\t\t</div>\n\t</div>\n\n</body>\n</html>\n");

        }
    }
}
#pragma warning restore 1591
