// The content frame's page of a content generator (category, favorites, search results): its root links as a list.
namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using System.Collections.Generic;
    using WELRODEX.Data.Models;
    using WELRODEX.Settings;
    using WELRODEX.WebViews.RazorViews.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class CategoryView : CategoryViewBase
    {
        public IContentGenerator Model { get; set; }

        public override void Execute()
        {
            var generator = Model ?? new EmptyCategory();
            var links = generator.GetRootLinks() ?? new List<Link>();
            WriteLiteral("<html>\n<head>\n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">\n    <script");
            WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryVersion, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});
            WriteLiteral(" type=\"text/javascript\"></script>\n    <script");
            WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});
            WriteLiteral(" type=\"text/javascript\"></script>\n    <link rel=\"stylesheet\"");
            WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("." + ApplicationSettings.MainCssFile), false)});
            WriteLiteral(" type=\"text/css\">\n    <script type=\"text/javascript\">\n" +
"\t\tvar questionnaireCorrectQuestions = 0;\n\t\tvar questionnaireTotalQuestions = 0;\n" +
"\t\tvar breadcrumbNavigationIsBlocked = function() { return false; };\n" +
"\t\tvar transitionUrlOnFrame = function(url) { window.location.href = url; };\n" +
"\t\tvar markLinks = function(list, cssClass) {\n\t\t\t$('.' + cssClass).removeClass(cssClass);\n" +
"\t\t\t$.each((list || '').split('::'), function(i, selector) { if (selector) $(selector).addClass(cssClass); });\n\t\t};\n" +
"\t\tvar setViewedContent = function(list) { markLinks(list, 'viewedContent'); };\n" +
"\t\tvar SetActiveFavorites = function(list) { markLinks(list, 'favoriteContent'); };\n" +
"\t\tvar setGlobalFontSize = function(size) {\n\t\t\t$('#fontSizeStyle').remove();\n" +
"\t\t\t$('body').append($(\"<style id='fontSizeStyle'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\"));\n\t\t};\n" +
"    </script>\n</head>\n<body>\n    <div data-role=\"page\" class=\"categoryPage\"");
            WriteAttribute("id", " id=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)generator.GroupId, false)});
            WriteLiteral(">\n");
            if (!String.IsNullOrEmpty(generator.GroupTitle)) {
                WriteLiteral("        <div data-role=\"header\"><h1 class=\"dynamicFontSizeElement\">");
                Write(generator.GroupTitle);
                WriteLiteral("</h1></div>\n");
            }
            WriteLiteral("        <div role=\"main\" class=\"ui-content\">\n");
            if (generator.ShowSearchBar) {
                WriteLiteral("            <form onsubmit=\"window.location.href = 'talraFen://LoadSearchPage?Query=' + encodeURIComponent($('#searchInput').val()); return false;\">\n                <input type=\"search\" id=\"searchInput\"");
                WriteAttribute("value", " value=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)generator.SearchString, false)});
                WriteLiteral(">\n            </form>\n");
            }
            WriteLiteral("            <ul data-role=\"listview\" data-inset=\"true\">\n");
            foreach (var link in links) {
                WriteLiteral("                <li class=\"dynamicFontSizeElement\"><a");
                WriteAttribute("id", " id=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"link_", true), System.Tuple.Create<string, object, bool>("", (object)link.LinkId, false)});
                WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"link://", true), System.Tuple.Create<string, object, bool>("", (object)link.LinkId, false)});
                WriteLiteral(">");
                Write(link.LinkText);
                WriteLiteral("</a>");
                if (generator.ShowFavoritesButton || generator.ShowDeleteButton) {
                    var action = generator.ShowDeleteButton ? "RemoveContentFromFavorites" : "SaveContentToFavorites";
                    WriteLiteral("<a");
                    WriteAttribute("id", " id=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"favButton_", true), System.Tuple.Create<string, object, bool>("", (object)link.LinkId, false)});
                    WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"app://", true), System.Tuple.Create<string, object, bool>("", (object)action, false), System.Tuple.Create<string, object, bool>("", (object)"?LinkId=", true), System.Tuple.Create<string, object, bool>("", (object)link.LinkId, false)});
                    WriteAttribute("class", " class=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(generator.ShowDeleteButton ? "ui-icon-delete" : "ui-icon-star"), false)});
                    WriteLiteral("></a>");
                }
                WriteLiteral("</li>\n");
            }
            if (links.Count == 0 && generator.SearchString != null) {
                WriteLiteral("                <li>No results found</li>\n");
            }
            WriteLiteral("            </ul>\n        </div>\n    </div>\n</body>\n</html>");
        }
    }
}
