using System;
using System.Linq;


using WELRODEX.WebViews.RazorViews.Models;




using Plugin.Settings;
using Plugin.Settings.Abstractions;




using WELRODEX.Utilities;
using GeoTimeZone;

namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using System.Linq;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class ReminderListView : ReminderListViewBase
    {
        public WELRODEX.WebViews.RazorViews.Models.ReminderListViewModel Model
        {
          get;
          set;
        }
        public override void Execute()
        {
WriteLiteral("\n");

WriteLiteral("<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n\t\n\t <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(" >\n \t \t<a");

WriteLiteral(" id=\"clearAllButton\"");

WriteAttribute("targetHref", " targetHref=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"app://DeleteReminderList?ReminderListTitle=", true), System.Tuple.Create<string, object, bool>("", (object)Model.ReminderListTitle, false)});

WriteLiteral(" style=\"padding-right:10px;\"");

WriteLiteral(" role=\"button\"");

WriteLiteral(" class=\"ui-btn ui-corner-all ui-shadow ui-btn-right ui-toolbar-back-btn ui-icon" +
"-none ui-btn-icon-right\"");

WriteLiteral(" >Clear All</a>\n\t </div>\n\t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(" id=\"reminderCalendarContainer\"");

WriteLiteral(">\n\n\t ");

WriteLiteral(" \n\t <style>\n\t\tbody {\n\t\t\tfont-size: 13px;\n\t\t\tline-height: 18px;\n\t\t}\n\n\t\t" +
"");

WriteLiteral("\n\t\t#remindersAddDefaultButton\n\t\t{\n\t\t\tdisplay:none !important;\n\t\t}\n\n\t\ta.u" +
"i-btn.listButton.ui-btn-icon-notext\n\t\t{\n\t\t\tbackground: none !important;\n\t\t}\n\n" +
"\t\tli.reminderListItem\n\t\t{\n\t\t\tbackground-color: #fff !important;\n\t\t\tborder-colo" +
"r: #ddd !important;\n\t\t\tcolor: #333 !important;\n\t\t\ttext-shadow: 0 1px 0 #f3f3f3  !i" +
"mportant;\n\t\t}\n\t\tli.reminderListItem table\n\t\t{\n\t\t\tcolor: #333;\n\t\t}\n\n\t\t#clearA" +
"llButton\n\t\t{\n\t\t\tbackground-image: none;\n\t\t}\n\n\t </style>\n\n");

            
            #line 59 "..\..\WebViews\RazorViews\ReminderListView.cshtml"
      if(WELRODEX.Utilities.WelrodexShared.IsAndroid && WELRODEX.Utilities.WelrodexShared.AndroidApi < 22) 
      {

            
            #line default
            #line hidden
WriteLiteral("\t    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("> \n\t    \t");

WriteLiteral("//jquery swipes don\'t work on android 4.3 and up because of chromium so use a c" +
"ustom library\n\t\t\tvar swipeRecognizer;\n\t\t\tvar setSwipeEvents = function() {\n\n\t\t " +
"     \tvar swipeEle = $(\".eventsCalendar-slider\").get(0);\n\t\t\t\tswipeRecognizer = new" +
" Hammer(swipeEle);\n\n\t\t\t\tswipeRecognizer.on(\"swiperight\", function(ev) {\n\t\t     " +
"  \t\t$(\"a.arrow.prev\").click();\n\t\t\t\t});\n\t\t\t\tswipeRecognizer.on(\"swipeleft\", fun" +
"ction(ev) {\n\t\t       \t\t$(\"a.arrow.next\").click();\n\t\t\t\t});\n\t\t\t}\n\t    </script>" +
"\n");

            
            #line 78 "..\..\WebViews\RazorViews\ReminderListView.cshtml"
      }
      else
      {

            
            #line default
            #line hidden
WriteLiteral("\t    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("> \n\t\t\tvar setSwipeEvents = function() \n\t\t\t{\n\t\t       $(\".eventsCalendar-sl" +
"ider\").swiperight(function () { \n\t\t       \t\t$(\"a.arrow.prev\").click();\n\t\t       }" +
");\n\t\t       $(\".eventsCalendar-slider\").swipeleft(function () {\n\t\t       \t\t$(\"a.ar" +
"row.next\").click();\n\t\t       });\n\t\t\t}\n\t    </script>\n");

            
            #line 90 "..\..\WebViews\RazorViews\ReminderListView.cshtml"
                 
      }

            
            #line default
            #line hidden
WriteLiteral("\n\t \t");

WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\t\tvar setButtonHighlights = function()\n\t\t\t{\n\t    \t\tvar uiButtons" +
" = $(\'.ui-page-active .ui-btn\');\n\t    \t\tuiButtons.off();\n\t            uiButtons." +
"removeClass(\'ui-btn-tap\'); \n\t\t\t\tuiButtons.on(\'touchstart\', function() {\n\t        " +
"        $(this).addClass(\'ui-btn-tap\');\n\t\t\t\t});\n\t\t\t\tuiButtons.on(\'touchend\', fun" +
"ction() {\n\t                $(this).removeClass(\'ui-btn-tap\');\n\t\t\t\t});\n\t\t\t}\n\n\t\t\tv" +
"ar getTimestampFromCurrentSelectedDate = function() {\n\t\t\t\tvar year = $(\"#reminderC" +
"alendar\").attr(\'data-current-year\');\n\t\t\t\tvar month =  parseInt($(\"#reminderCalen" +
"dar\").attr(\'data-current-month\'));\n\t\t\t\tvar day = (function() {\n\t\t\t\t\tvar dayIte" +
"m = $(\".eventsCalendar-day.current\");\n\t\t\t\t\t//if no day selected\n\t\t\t\t\tif(!dayI" +
"tem || dayItem.length <= 0) {\n\t\t\t\t\t\tvar currDate = new Date();\n\t\t\t\t\t\tvar curr" +
"Month = currDate.getMonth();\n\t\t\t\t\t\t//if we come from the current month then get c" +
"urrent day, else get day 1\n\t\t\t\t\t\tif(month == parseInt(currMonth)){\n\t\t\t\t\t\t\tretu" +
"rn currDate.getDate();\n\t\t\t\t\t\t} else {\n\t\t\t\t\t\t\treturn 1;\n\t\t\t\t\t\t}\n\t\t\t\t\t} e" +
"lse return dayItem.attr(\"rel\");\n\t\t\t\t})();\n\t\t\t\tvar date = new Date(year, month" +
", day);\n\t\t\t\tvar timestamp = date.getTime();\n\t\t\t\treturn timestamp;\n\t\t\t}\n\t\t\t " +
"\n");

            
            #line 154 "..\..\WebViews\RazorViews\ReminderListView.cshtml"
  
string addReminderRoute = "app://LoadAddReminderPage?TargetTimestamp="; 

            
            #line default
            #line hidden
WriteLiteral("\n\t\t\tvar addReminderCall = function() {\n    \t\t\tvar timestamp = getTimestampF" +
"romCurrentSelectedDate();\n    \t\t\twindow.location.href = \'");

            
            #line 158 "..\..\WebViews\RazorViews\ReminderListView.cshtml"
              Write(addReminderRoute);

            
            #line default
            #line hidden
WriteLiteral("\' + (timestamp ? timestamp : \'\');\n\t\t\t}\n\n\t\t\tvar eventsInline = ");

            
            #line 160 "..\..\WebViews\RazorViews\ReminderListView.cshtml"
                 WriteLiteral(Model.ReminderListJSON);

            
            #line default
            #line hidden
WriteLiteral(";  \n\n\t\t\tvar fixScrolling = function() {\n\t    \t\t//fix for overflow stick on ph" +
"ones\n\t    \t\t//makes no sense, but whatevs...\n\t    \t\t$(\".eventCalendar-wrap\").addCla" +
"ss(\'eventCalendar-wrap-dummyScroll\');\n\t    \t\tsetTimeout(function() {$(\".eventCalendar" +
"-wrap\").removeClass(\'eventCalendar-wrap-dummyScroll\');}, 100);\n\t\t\t}\n\n\n\t\t\tvar onClea" +
"rAllButtonTouch = function(e) {\n\t    \t\te.stopPropagation();\n\t    \t\tvar targetHref = " +
"$(this).attr(\'targetHref\');\n\t        \tvar okAction = function() {\n\t    \t\t\twindow.loc" +
"ation.href = targetHref;\n\t        \t};\n\t        \twindow.parent.presentConfirmDialog(\"Cl" +
"ear all reminders on this list?\", \"");

            
            #line 177 "..\..\WebViews\RazorViews\ReminderListView.cshtml"
                                  Write(WELRODEX.Utilities.WelrodexShared.AppName);

            
            #line default
            #line hidden
WriteLiteral("\", okAction);\n\t            return false;\n\t\t\t}\n\n\t\t\tvar setEventListEvents = fun" +
"ction() { \n\t\t\t\tsetButtonHighlights();\n\t    \t\t$(\"#remindersAddDefaultButton\").on(\'t" +
"ouchstart\', addReminderCall);\n\t    \t\t$(\"#addReminderButton\").off().on(\'touchstart\', a" +
"ddReminderCall);\n\t\t\t\t$(\'.reminderDeleteButton\').on(\'touchstart\', onDeleteButtonPress)" +
";\n\t    \t\t$(\"#clearAllButton\").off().on(\'touchstart\', onClearAllButtonTouch);\n\t    \t\tf" +
"ixScrolling();\n\n\t\t\t}   \n\n\n\t\t\tvar initCalendar = function() {\n\t\t\t\t//save our cu" +
"rrent position before reseting calendar\n\t\t\t\tvar timestamp = getTimestampFromCurrentS" +
"electedDate();\n\n\t\t\t\t$(\"#reminderCalendar\").remove(); \n\n\t\t\t\tvar calendarDiv = $(\'" +
"<div id=\"reminderCalendar\"></div>\');\n\t\t\t\t$(\"#reminderCalendarContainer\").append(calen" +
"darDiv);\n\n\t\t \t\tcalendarDiv.eventCalendar({\n\t\t\t\t  jsonData: eventsInline,\n\t  \t\t" +
"\t\teventsScrollable: true,\n\t\t\t\t\tshowDescription: true, \n\t\t\t\t\tstartingDate: t" +
"imestamp, \n\t\t\t\t\tmoveSpeed: 500,\n\t\t\t\t\teventsLimit: 10,\n  \t\t\t\t\tstartWeekOnMonda" +
"y: false,\n\t\t\t\t\tpostEventReadyCallback : setEventListEvents,\n\t\t\t\t\tele_DefaultAddE" +
"ventButton : \'<div><a id=\"remindersAddDefaultButton\" class=\"ui-btn ui-corner-all soli" +
"dButton\" style=\"padding-top:15px;width:40%;margin-left:auto;margin-right:auto;\">Add</a" +
"></div>\'\n\t\t\t\t});\n\n\t\t\t\t//because why not\n\t\t\t\tsetSwipeEvents();\n\t\t\t}\n\n\t\t\tvar " +
"refreshCalendar = function(remindersJson) {\n\t\t\t\teventsInline = remindersJson;\n\t\t" +
"\t\tinitCalendar();\n\t\t\t}\n\n\n\t\t\tinitCalendar();\n\n\n\t\tvar setGlobalFontSize = functio" +
"n(size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id=" +
"\'fontSizeStyle\'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</styl" +
"e>\");\n\t\t\t$(\'body\').append(newStyleElement);\n\t\t}\n\n\t \t");

WriteLiteral("</script>\n\t </div>\n</div>\n");

        }
    }
}
