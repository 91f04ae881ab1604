// The content frame's page of a content generator (category, favorites, search results): its root links as a list. With no
// Model it is the main category page (a course's topics, the tabbed interface's reference): each category with its root links.
namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using WELRODEX.Data.Lib;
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
            var sections = Model == null ? CategoryLib.GetCategories().Select(c => (Category: c, Links: c.GetRootLinks())).ToList()
                : new List<(Category Category, List<Link> Links)> { (null, generator.GetRootLinks() ?? new List<Link>()) };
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
"\t\tvar setViewedContent = function(list) {\n\t\t\tmarkLinks(list, 'viewedContent');\n" +
(Model != null ? "" : "\t\t\tif (getPercentageCompleted() == 100 && !window.parent.courseIsComplete()) window.parent.unlockCompleteFrame();\n") +
"\t\t};\n" +
"\t\tvar doExplicitTapOfElementById = function(id) { var link = document.getElementById(id); if (link) link.click(); };\n" +
"\t\tvar elementWithIdHasBeenViewed = function(id) { return $('#' + id).hasClass('viewedContent'); };\n" +
"\t\tvar SetActiveFavorites = function(list) { markLinks(list, 'favoriteContent'); };\n" +
"\t\tvar setGlobalFontSize = function(size) {\n\t\t\t$('#fontSizeStyle').remove();\n" +
"\t\t\t$('body').append($(\"<style id='fontSizeStyle'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\"));\n\t\t};\n" +
"    </script>\n");
            if (Model == null) {
                // The main category page, a course's topics: each category's link ids in order (the main view's contentTrail), what is
                // viewed of the tracked ones, and the taps that the main view's Begin Course, Continue, Previous and Forward make.
                WriteLiteral("    <script type=\"text/javascript\">\n\t\tvar contentTrail = ");
                WriteLiteral(JsonConvert.SerializeObject(sections.ToDictionary(s => s.Category.CategoryId.ToString(), s => s.Links.Select(l => "linkItem_" + l.LinkId))));
                WriteLiteral(";\n\t\ttry { $.extend(window.parent.contentTrail, contentTrail); } catch(e) {}\n" +
"\t\t$(document).on('click', 'a', function() {\n\t\t\tvar id = this.id;\n" +
"\t\t\t$.each(contentTrail, function(category, trail) {\n" +
"\t\t\t\tif (trail.indexOf(id) >= 0) try { window.parent.setNewActiveCategoryId(category); window.parent.setActiveTrailId(id); } catch(e) {}\n\t\t\t});\n\t\t});\n" +
"\t\tvar getPercentageCompleted = function() { return Math.floor(100 * $('.trackedContent.viewedContent').length / ($('.trackedContent').length || 1)); };\n" +
"\t\tvar tapFirstUnviewedContentItem = function() { doExplicitTapOfElementById($('.trackedContent').not('.viewedContent').first().attr('id')); };\n" +
"\t\tvar getNextCategoryLink = function() {\n\t\t\tvar categories = Object.keys(contentTrail);\n" +
"\t\t\tvar next = contentTrail[categories[categories.indexOf(window.parent.activeCategoryId) + 1]];\n" +
"\t\t\treturn next && next.length ? next[0] : null;\n\t\t};\n" +
"\t\tvar getNextCategoryTopContent = function() { doExplicitTapOfElementById(getNextCategoryLink()); };\n" +
"\t\tvar goToCategoryInitialPage = function(category) { doExplicitTapOfElementById((contentTrail[category] || [])[0]); };\n" +
"\t\t// the assessment, the last tracked item, opens once every item before it has been viewed\n" +
"\t\tvar assesmentIsUnlocked = function() { return $('.trackedContent').slice(0, -1).not('.viewedContent').length == 0; };\n" +
"    </script>\n");
            }
            WriteLiteral("</head>\n<body>\n    <div data-role=\"page\" class=\"categoryPage\"");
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
            foreach (var section in sections) {
                if (section.Category != null) {
                    WriteLiteral("                <li data-role=\"list-divider\" class=\"dynamicFontSizeElement\">");
                    Write(section.Category.CategoryTitle);
                    WriteLiteral("</li>\n");
                }
                foreach (var link in section.Links) {
                    WriteLiteral("                <li class=\"dynamicFontSizeElement\"><a");
                    WriteAttribute("id", " id=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"linkItem_", true), System.Tuple.Create<string, object, bool>("", (object)link.LinkId, false)});
                    WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"link://", true), System.Tuple.Create<string, object, bool>("", (object)link.LinkId, false)});
                    if (Model == null && !link.BlockViewedTracking())
                        WriteLiteral(" class=\"trackedContent\"");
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
            }
            if (generator.SearchString != null && sections[0].Links.Count == 0) {
                WriteLiteral("                <li>No results found</li>\n");
            }
            WriteLiteral("            </ul>\n        </div>\n    </div>\n</body>\n</html>");
        }
    }
}
