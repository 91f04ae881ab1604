using System;
using System.Linq;

namespace WELRODEX.WebViews.RazorViews {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class ReminderView : ReminderViewBase
    {
    #line hidden
                public string Model {get;set;}
        public override void Execute()
        {

WriteLiteral("\n");


  
    string modularPageSwipeDefaultAnimation = Settings.ApplicationSettings.AppType == Settings.ApplicationSettings.ApplicationType.Tabs ? "none" : "slide";

  
WriteLiteral("\n\n<html>\n<head>  \n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, Object, bool>("", "./jquery/", true), new System.Tuple<string, Object, bool>("", WELRODEX.Forms.App.jQueryVersion, false), new System.Tuple<string, Object, bool>("", ".js", true));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCrossDomainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, Object, bool>("", "./jquery/", true), new System.Tuple<string, Object, bool>("", WELRODEX.Forms.App.jQueryMobileVersion, false), new System.Tuple<string, Object, bool>("", ".js", true));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, Object, bool>("", "./jquery/css/", true), new System.Tuple<string, Object, bool>("", WELRODEX.Forms.App.jQueryMobileVersion, false), new System.Tuple<string, Object, bool>("", ".css", true));

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");


      if (WELRODEX.Forms.App.IncludeJqeryMigrationAgent)
      {

WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, Object, bool>("", "./jquery/", true), new System.Tuple<string, Object, bool>("", WELRODEX.Forms.App.jQueryMigrationAgent, false), new System.Tuple<string, Object, bool>("", ".js", true));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");


      }


WriteLiteral("\n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./EventCalendar/eventCalendar.css\"");

WriteLiteral(">\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./EventCalendar/eventCalendar_theme_responsive.css\"");

WriteLiteral(">\n    <script");

WriteLiteral(" src=\"./EventCalendar/jquery-eventCalendar.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n\n    ");

WriteLiteral("\n");


      if (WELRODEX.Utilities.WelrodexShared.IsAndroid)
      {


WriteLiteral("        <script");

WriteLiteral(" src=\"./hammerjs/hammer-min.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n");


      }


WriteLiteral("     \n");


      if (Settings.ApplicationSettings.AppType == Settings.ApplicationSettings.ApplicationType.Reference)
      {


WriteLiteral("        <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");


      } 
      else if (Settings.ApplicationSettings.AppType == Settings.ApplicationSettings.ApplicationType.LearningCourse)
      {


WriteLiteral("        <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");


      }
      else if (Settings.ApplicationSettings.AppType == Settings.ApplicationSettings.ApplicationType.Tabs)
      {


WriteLiteral("        <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/tabbedInterface.css\"");

WriteLiteral(" >\n");


      }
    
WriteLiteral("\n\n");


    if (Settings.ApplicationSettings.UseXamarinFormsInterface)
    {
		
WriteLiteral("\t\t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/xfstyle.css\"");

WriteLiteral(" >\n");


    }

WriteLiteral("\t\t\n\n    <script");

WriteLiteral(" src=\"./fastclick/fastclick.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n        \n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n       $.event.special.tap.emitTapOnTaphold = false;\n\n        $(function() {\n            FastClick.attach(document.body);\n        });\n            \n        $(document).on('pagechange', function (e) {\n            setButtonHighlights();\n            $(\".ui-page-active .forcedBackButton\").off();\n            $(\".ui-page-active .forcedBackButton\").on('touchstart', goToMainPage);\n\n            try{$(\".documentDeleteButton\").click(onDocumentDeleteButtonClick);} catch(e){}\n\n            window.parent.refreshSecondaryFrameBackfaceVisibility();\n        });\n\n        var goToMainPage = function() {\n            var fullPath = baseInternalPageUrl + \"#settingsPage\";\n            $.mobile.changePage(fullPath, {\n                transition: '");

            Write(modularPageSwipeDefaultAnimation);

WriteLiteral(@"',
                reverse: true
            });
        }

        var alert = function(e) {
            window.parent.alert(e);
        }

        var setButtonHighlights = function()
        {
            var uiButtons = $('.ui-page-active .ui-btn');
            uiButtons.off();
            uiButtons.removeClass('ui-btn-tap'); 
            uiButtons.on('touchstart', function() {
                $(this).addClass('ui-btn-tap');
            });
            uiButtons.on('touchend', function() {
                $(this).removeClass('ui-btn-tap');
            });
        }

        var showExternalPage = function(pathToPage, doReverse) {
            var transitionType = doReverse == 'none' ? 'none' : '");

            Write(modularPageSwipeDefaultAnimation);

WriteLiteral(@"';
            $.mobile.changePage(pathToPage, {
                transition: transitionType,
                reverse: doReverse,
                changeHash: true,
                reloadPage: true
            });
        }

        var baseInternalPageUrl = '';
        $(window).load(function () {  
            baseInternalPageUrl = window.location.pathname;
            fixHeaderBgColor();
        });

        $(window).on( ""pagecontainerbeforeshow"", function(e) {
            fixHeaderBgColor();
            window.parent.refreshSecondaryFrameBackfaceVisibility();
        } );

        var fixHeaderBgColor = function() {
            $("".modularPageTitle"").addClass(window.parent.isPhone() ? ""modularPageTitle-phone"" : ""modularPageTitle-tablet"");

            if(!window.parent.isPhone() || ");

            Write(WELRODEX.Settings.ApplicationSettings.AppType == Settings.ApplicationSettings.ApplicationType.Tabs ? "true" : "false");

WriteLiteral(") {\n                $(\"head\").append($(\"<style>.modularPageTitle{background-color:");

            Write(WELRODEX.Settings.ApplicationSettings.NavigationBarColor);

WriteLiteral(" !important;}</style>\"));\n            }\n            else {\n                $(\"head\").append($(\"<style>.modularPageTitle{background-color:#333 !important;}</style>\"));\n            }\n        }\n\n        var setGlobalFontSize = function(size) {\n            $(\"#fontSizeStyle\").remove();\n            var newStyleElement = $(\"<style id=\'fontSizeStyle\'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n            $(\'body\').append(newStyleElement);\n        }\n\n    </script>\n\n    \t<style>\n\n            .questionnaireUiButton,\n            .fullScreenPage-has-header .ui-btn.solidButton,\n            ul.eventsCalendar-daysList,\n            li.eventsCalendar-noEvents {\n                border: none !important;\n                background: -webkit-linear-gradient( ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarPrimaryColor);

WriteLiteral(", ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarTransparencyColor);

WriteLiteral(") !important;\n                background-image: -webkit-linear-gradient( ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarPrimaryColor);

WriteLiteral(", ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarTransparencyColor);

WriteLiteral(") !important;\n                text-shadow: none !important;\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarTertiaryColor);

WriteLiteral(" !important;\n            }\n\n            li.eventsCalendar-noEvents p {\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarTertiaryColor);

WriteLiteral(" !important;\n\t\t\t}\n\n            p.eventsCalendar-subtitle {\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarTertiaryColor);

WriteLiteral(";\n                background-color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarSecondaryColor);

WriteLiteral(";\n                border-top: 1px ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarPrimaryColor);

WriteLiteral(" solid;\n                border-bottom: 1px ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarPrimaryColor);

WriteLiteral(" solid;\n                padding-top: 5px;\n                padding-bottom: 5px;\n            }\n\n\t\t\t.eventCalendar-wrap {\n                background-color: transparent;\n            }\n\n            div.eventsCalendar-currentTitle {\n                border-color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarPrimaryColor);

WriteLiteral(";\n                outline: 0;\n                background-color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarSecondaryColor);

WriteLiteral(";\n            }\n\t\t\t.eventsCalendar-currentTitle .monthTitle\n\t\t\t{         \n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarTertiaryColor);

WriteLiteral(";\n\t\t\t}\n\n            .eventsCalendar-list {\n                box-shadow: none;\n                border: none;\n            }\n\n            li.reminderListItem {\n                margin-bottom: 5px !important;\n            }\n\n            #remindersAddDefaultButton {\n                background: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarSecondaryColor);

WriteLiteral(" !important;\n                background-image: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarSecondaryColor);

WriteLiteral(" !important;\n                text-shadow: none !important;\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarTertiaryColor);

WriteLiteral(" !important;\n            }\n\n            .eventsCalendar-daysList li.dayWithEvents a,\n            .eventsCalendar-daysList li.current a {\n                background: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarSecondaryColor);

WriteLiteral(";\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarTertiaryColor);

WriteLiteral(";\n            }\n\t\t\t         \n\t\t\tli.reminderListItem.ui-li-static {         \n                background: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarPrimaryColor);

WriteLiteral(" !important;\n                background-color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarPrimaryColor);

WriteLiteral(" !important;\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarSecondaryColor);

WriteLiteral(" !important;\n\t\t\t    border: 0;\n\t\t\t}\n\n            li.reminderListItem.ui-li-static time>em,\n\t\t\tli.reminderListItem.ui-li-static span.eventTitle{         \n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarSecondaryColor);

WriteLiteral(" !important;\n                text-shadow: none !important;\n            }\n\n\n            li.eventsCalendar-day.current a:hover {\n                background-color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarTertiaryColor);

WriteLiteral(";\n                box-shadow: inset 5px 5px 10px ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarSecondaryColor);

WriteLiteral(";\n                text-shadow: 2px 2px 2px ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarSecondaryColor);

WriteLiteral(";\n            }\n            a.monthTitle.ui-link, a.monthTitle {\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarTertiaryColor);

WriteLiteral(";\n            }\n\n            div.modularPage[data-role=\"page\"] {\n\t\t\t    background-color: transparent !important;\n            }\n\n\t\t\tdiv#reminderCalendar.eventCalendar-wrap\n\t\t\t{\n\t\t\t    border: 0;\n\t\t\t}\n\n            .eventsCalendar-day>a {\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarCalendarLabelsColor);

WriteLiteral(";\n\t\t\t}\n\n            .eventsCalendar-daysList li.current a {\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarCalendarLabelsSelectedColor);

WriteLiteral(";\n            }\n\n\t\t\t.reminderCalendar,\n\t\t\t#remindersAddDefaultButton {\n                font-family: \"");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarFont);

WriteLiteral("\";\n\t\t\t}\n\n\t\t\tli.reminderListItem.ui-li-static time em {\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarListviewDateColor);

WriteLiteral(" !important;\n\t\t\t}\n\n            li.reminderListItem.ui-li-static time small {\n                color: ");

            Write(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarListviewTimeColor);

WriteLiteral(" !important;\n            }\n\t\t\t\n\t\t\t.reminderListItem a.ui-icon-delete-red::after \n\t\t\t{\n\t\t\t    background-image: url(\'");

            Write(WELRODEX.Utilities.WelrodexShared.RelativePathToFullPath(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarDeleteIconImage, forWebView: false));

WriteLiteral("\');\n                background-size: 25px;\n                background-repeat: no-repeat;\n                background-position: center;\n\t\t\t}\n\n            .reminderListItem a.ui-icon-gear-blue::after\n            {\n                background-image: url(\'");

            Write(WELRODEX.Utilities.WelrodexShared.RelativePathToFullPath(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarEditIconImage, forWebView: false));

WriteLiteral("\');\n                background-size: 25px;\n                background-repeat: no-repeat;\n                background-position: center;\n            }\n\n\t\t\tdiv#reminderCalendar a.arrow.prev::after {\n                background-image: url(\'");

            Write(WELRODEX.Utilities.WelrodexShared.RelativePathToFullPath(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarLeftNavigationIconImage, forWebView: false));

WriteLiteral("\');\n\t\t\t    background-size: 20px;\n                background-repeat: no-repeat;\n                background-position: center;\n\t\t\t}\n\n            div#reminderCalendar a.arrow.next::after {\n                background-image: url(\'");

            Write(WELRODEX.Utilities.WelrodexShared.RelativePathToFullPath(WELRODEX.Dynamic.DynamicStyles.ReminderCalendarRightNavigationIconImage, forWebView: false));

WriteLiteral("\');\n                background-size: 20px;\n    \t\t\tbackground-repeat: no-repeat;\n                background-position: center;\n            }\n\t\t\t\n    \t</style>\n\n");


      if (!string.IsNullOrEmpty(Settings.ApplicationSettings.MainCssFile))
      {
        var cssFileFullPath = @"." + Settings.ApplicationSettings.MainCssFile;

WriteLiteral("            <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, Object, bool>("", cssFileFullPath, false));

WriteLiteral(" > \n");


      }


WriteLiteral("</head>\n<body");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n\n     <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(" >\n     \t<a");

WriteLiteral(" href=\"javascript:goToMainPage();\"");

WriteLiteral(" role=\"button\"");

WriteLiteral(" class=\"forcedBackButton ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar-back-" +
"btn ui-icon-carat-l ui-btn-icon-left\"");

WriteLiteral(" >Back</a>\n    \t<p>Reminders</p>\n     \t<a");

WriteLiteral(" id=\"addReminderButton\"");

WriteLiteral(" style=\"padding-right:10px;\"");

WriteLiteral(" role=\"button\"");

WriteLiteral(" class=\"ui-btn ui-corner-all ui-shadow ui-btn-right ui-toolbar-back-btn ui-icon-plus" +
" ui-btn-icon-right ui-btn-icon-notext\"");

WriteLiteral(" ></a>\n     </div>\n\t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(" id=\"reminderCalendarContainer\"");

WriteLiteral(">\n\n\t ");

WriteLiteral("\n\t <style>\n\t\tbody {\n\t\t\tfont-size: 13px;\n\t\t\tline-height: 18px;\n\t\t}\n\t </style>\n" +
"\n");


      if (WELRODEX.Utilities.WelrodexShared.IsAndroid && WELRODEX.Utilities.WelrodexShared.AndroidApi < 22)
      {


WriteLiteral("\t    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(@"> 
	    	//jquery swipes don't work on android 4.3 and up because of chromium so use a custom library
			var swipeRecognizer;
			var setSwipeEvents = function() {

		      	var swipeEle = $("".eventsCalendar-slider"").get(0);
				swipeRecognizer = new Hammer(swipeEle);

				swipeRecognizer.on(""swiperight"", function(ev) {
		       		$(""a.arrow.prev"").click();
				});
				swipeRecognizer.on(""swipeleft"", function(ev) {
		       		$(""a.arrow.next"").click();
				});
			}
	    </script>
");


      }
      else
      {


WriteLiteral("\t    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(@"> 
			var setSwipeEvents = function() 
			{
		       $("".eventsCalendar-slider"").swiperight(function () { 
		       		$(""a.arrow.prev"").click();
		       });
		       $("".eventsCalendar-slider"").swipeleft(function () {
		       		$(""a.arrow.next"").click();
		       });
			}
	    </script>
");


      }

WriteLiteral("\n\t \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\n\t\t\tvar onRemianderItemHold = function(e)\n\t\t\t{\n\t    \t\te.stopPropagation();\n" +
"\t\t\t\tvar targetButton = $($(this).find(\".reminderDeleteButton\"));\n\t\t\t\ttargetButton.sho" +
"w();\n\t\t\t\t$(\'html\').on(\'touchstart\', function(e) {\n\t\t\t\t\ttargetButton.hide();\n\t    \t\t\t$(" +
"\'html\').off(\'touchstart\');\n\t\t\t\t});\n\t\t\t}\n\n\n\t\t\tvar onDeleteButtonPress = function(e)\n\t" +
"\t\t{\n\t    \t\te.stopPropagation();\n\t    \t\twindow.location.href = $(this).attr(\'href\');\n\t    " +
"\t\treturn false;\n\t\t\t}\n\n\t\t\tvar getTimestampFromCurrentSelectedDate = function() {\n\t\t\t\tva" +
"r year = $(\"#reminderCalendar\").attr(\'data-current-year\');\n\t\t\t\tvar month =  parseInt($(\"#re" +
"minderCalendar\").attr(\'data-current-month\'));\n\t\t\t\tvar day = (function() {\n\t\t\t\t\tvar dayItem " +
"= $(\".eventsCalendar-day.current\");\n\t\t\t\t\t//if no day selected\n\t\t\t\t\tif(!dayItem || dayItem" +
".length <= 0) {\n\t\t\t\t\t\tvar currDate = new Date();\n\t\t\t\t\t\tvar currMonth = currDate.getMonth(" +
");\n\t\t\t\t\t\t//if we come from the current month then get current day, else get day 1\n\t\t\t\t\t\ti" +
"f(month == parseInt(currMonth)){\n\t\t\t\t\t\t\treturn currDate.getDate();\n\t\t\t\t\t\t} else {\n\t\t\t\t" +
"\t\t\treturn 1;\n\t\t\t\t\t\t}\n\t\t\t\t\t} else return dayItem.attr(\"rel\");\n\t\t\t\t})();\n\t\t\t\tvar dat" +
"e = new Date(year, month, day);\n\t\t\t\tvar timestamp = date.getTime();\n\t\t\t\treturn timestamp;\n\t" +
"\t\t}\n\t\t\t \n");


        const string pathToAddPage = @"app://LoadAddReminderPage?TargetTimestamp=";

WriteLiteral("\n\t\t\tvar addReminderCall = function() {\n    \t\t\tvar timestamp = getTimestampFromCurre" +
"ntSelectedDate();\n    \t\t\twindow.location.href = \'");

            Write(pathToAddPage);

WriteLiteral("\' + (timestamp ? timestamp : \'\');\n\t\t\t}\n\n\t\t\tvar eventsInline = ");

            WriteLiteral(Model);

WriteLiteral(";  \n\n\t\t\tvar fixScrolling = function() {\n\t    \t\t//fix for overflow stick on phones\n\t" +
"    \t\t//makes no sense, but whatevs...\n\t    \t\t$(\".eventCalendar-wrap\").addClass(\'eventCalendar" +
"-wrap-dummyScroll\');\n\t    \t\tsetTimeout(function() {$(\".eventCalendar-wrap\").removeClass(\'eventCa" +
"lendar-wrap-dummyScroll\');}, 100);\n\t\t\t}\n\t\t\tvar setEventListEvents = function() { \n\t\t\t\tsetButto" +
"nHighlights();\n\t    \t\t$(\"#remindersAddDefaultButton\").on(\'touchstart\', addReminderCall);\n\t    \t" +
"\t$(\"#addReminderButton\").off().on(\'touchstart\', addReminderCall);\n\t\t\t\t$(\'.reminderListItem\')." +
"on(\'taphold\', onRemianderItemHold);\n\t\t\t\t$(\'.reminderDeleteButton\').on(\'touchstart\', onDeleteBut" +
"tonPress);\n\t    \t\tfixScrolling();\n\n\t\t\t}\n\n\n\t\t\tvar initCalendar = function() {\n\t\t\t\t//save ou" +
"r current position before reseting calendar\n\t\t\t\tvar timestamp = getTimestampFromCurrentSelect" +
"edDate();\n\n\t\t\t\t$(\"#reminderCalendar\").remove(); \n\n\t\t\t\tvar calendarDiv = $(\'<div id=\"remind" +
"erCalendar\"></div>\');\n\t\t\t\t$(\"#reminderCalendarContainer\").append(calendarDiv);\n\n\t\t \t\tcalend" +
"arDiv.eventCalendar({\n\t\t\t\t  jsonData: eventsInline,\n\t  \t\t\t\teventsScrollable: true,\n\t\t\t\t" +
"\tshowDescription: true, \n\t\t\t\t\tstartingDate: timestamp, \n\t\t\t\t\tmoveSpeed: 500,\n\t\t\t\t\teven" +
"tsLimit: 10,\n  \t\t\t\t\tstartWeekOnMonday: false,\n\t\t\t\t\tpostEventReadyCallback : setEventListE" +
"vents,\n\t\t\t\t\tele_DefaultAddEventButton : \'<div><a id=\"remindersAddDefaultButton\" class=\"ui-b" +
"tn ui-corner-all solidButton\" style=\"padding-top:15px;width:40%;margin-left:auto;margin-right:" +
"auto;\">Add</a></div>\'\n\t\t\t\t});\n\n\t\t\t\t//because why not\n\t\t\t\tsetSwipeEvents();\n\t\t\t}\n\n\t\t\tvar " +
"refreshCalendar = function(remindersJson) {\n\t\t\t\teventsInline = remindersJson;\n\t\t\t\tinitCale" +
"ndar();\n\t\t\t}\n\n\n\t\t\tinitCalendar();\n\n\n\t\tvar setGlobalFontSize = function(size) {\n\t\t\t$(\"#fon" +
"tSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id=\'fontSizeStyle\'>.dynamicFontSizeE" +
"lement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$(\'body\').append(newStyleElement);" +
"\n\t\t}\n\n\t \t</script>\n\t </div>\n</div>\n\n</body>\n</html>");

        }
        #pragma warning restore 1591
    }
}
