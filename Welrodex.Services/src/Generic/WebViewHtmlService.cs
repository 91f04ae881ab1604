using System.Text.RegularExpressions;
using Welrodex.Interfaces.Generic;

namespace Welrodex.Services.Generic;

public partial class WebViewHtmlService(IFileAccessService fileAccessService) : IWebViewHtmlService
{
    /// <summary>
    /// Only png, jpg, jpeg, gif and svg references in img tags are considered; each path is
    /// resolved relative to htmlFolderPath, and a file that does not exist leaves its tag as
    /// written.
    /// </summary>
    public async Task<string> FlattenAssetsIntoHtmlAsync(string htmlContent, string htmlFolderPath)
    {
        //Inline images
        htmlContent = Regex.Replace(htmlContent,
                                    @"<img[^>]+src\s*=\s*['""](?<src>[^'""]+\.(png|jpg|jpeg|gif|svg))['""]",
                                    match =>
                                    {
                                        // Example: src "img/a.png" with folder "/h" becomes
                                        // "/h/img/a.png" on a system that uses '/' as separator.
                                        var src = match.Groups["src"].Value.Replace("/", Path.DirectorySeparatorChar.ToString());
                                        var filePath = Path.Combine(htmlFolderPath, src);

                                        if (!File.Exists(filePath)) return match.Value;

                                        var bytes = File.ReadAllBytes(filePath);
                                        // The MIME type comes from the file extension in lower
                                        // case, so "A.PNG" maps to image/png.
                                        var ext = Path.GetExtension(filePath).TrimStart('.').ToLowerInvariant();
                                        var mime = ext switch
                                                   {
                                                       "png"          => "image/png",
                                                       "jpg" or "jpeg" => "image/jpeg",
                                                       "gif"          => "image/gif",
                                                       "svg"          => "image/svg+xml",
                                                       _              => "application/octet-stream"
                                                   };

                                        var replacement = $"data:{mime};base64,{Convert.ToBase64String(bytes)}";
                                        // Only the src text inside the matched fragment is
                                        // swapped, so the rest of the img tag keeps its
                                        // attributes.
                                        return match.Value.Replace(match.Groups["src"].Value, replacement);
                                    },
                                    RegexOptions.IgnoreCase);

        //rename <FormElement> to avoid custom-element HTML5 errors
        htmlContent = System.Text.RegularExpressions.Regex.Replace(
           htmlContent,
           @"<\s*/?\s*FormElement\b",
           m => m.Value.Contains("/") ? "</formelement" : "<formelement",
           RegexOptions.IgnoreCase
        );
        
        return htmlContent;
    }

    /// <summary>
    /// Each step receives the previous step's output in this fixed order. FlattenSourceAssets and
    /// the Insert helpers are not part of this chain and must be called separately.
    /// </summary>
    public async Task<string> FlattenAllAssetsAsync(string htmlContent, string htmlFolderPath)
    {
        htmlContent = await FlattenAssetsIntoHtmlAsync(htmlContent, htmlFolderPath);
        htmlContent = FlattenScriptAssets(htmlContent, htmlFolderPath);
        htmlContent = FlattenStyleAssets(htmlContent, htmlFolderPath);
        htmlContent = InlineMainNav(htmlContent, htmlFolderPath);
        htmlContent = FlattenVideoAssets(htmlContent, htmlFolderPath);
        htmlContent = SanitizeTrunkFormReferences(htmlContent);
        return htmlContent;
    }
    
    /// <summary>
    /// Handles nav inlining based on body's volume attribute.
    /// Always injects jQuery interceptor to prevent page-level $.load() calls.
    /// Searches recursively in all folders including zenlator, navy, etc.
    /// </summary>
    public string InlineMainNav(string htmlContent, string htmlFolderPath)
    {
        // Only the first body tag's volume attribute is used; without one the page is returned
        // unchanged and, unlike every other exit, gets no interceptor.
        Match match = Regex.Match(htmlContent, @"<body[^>]*\bvolume\s*=\s*[""'](?<volume>[^""']+)[""']", RegexOptions.IgnoreCase);
        
        if (!match.Success)
        {
            return htmlContent;
        }

        // The volume is lower-cased before building the search pattern, so volume="A1" looks for
        // *mainnav-a1.html in htmlFolderPath and all its subfolders.
        string volume = match.Groups["volume"].Value.ToLowerInvariant();
        
        // Find nav file anywhere in the structure - search recursively for any mainnav-*.html
        string? navFile = Directory.EnumerateFiles(htmlFolderPath, $"*mainnav-{volume}.html", SearchOption.AllDirectories)
                                  .ToList()
                                  .Where(f => !Path.GetFileName(f).StartsWith("._"))
                                  .FirstOrDefault();
        
        // Files whose names start with "._" are skipped, and the first remaining hit in
        // enumeration order is used when several match.
        if (navFile is null)
        {
            // No nav file found, but still inject interceptor
            return InjectInterceptorOnly(htmlContent);
        }

        // Load nav content
        string navHtml = string.Empty;
        try
        {
            navHtml = File.ReadAllText(navFile);
        }
        catch (Exception ex)
        {
            // A read failure is written to the console, and the page keeps its own nav, gaining
            // only the interceptor.
            Console.WriteLine($"Failed to read nav file '{navFile}': {ex.Message}");
            return InjectInterceptorOnly(htmlContent); // fallback: only interceptor
        }
        
        // Extract the full mainNav div (opening and all ul/li elements)
        // This preserves the nav structure: <div id="mainNav"...><ul><li>...</li>...</ul></div>
        string mainNavContent = string.Empty;
        // Captures the inner markup of the first element with id mainNav, whatever its tag name;
        // \k<tag> requires a closing tag of the same name, and the lazy quantifier stops at the
        // first such closing tag.
        Match mainNavMatch = Regex.Match(navHtml, 
            @"<(?<tag>\w+)[^>]*\bid\s*=\s*[""']mainNav[""'][^>]*>(?<content>[\s\S]*?)</\k<tag>>", 
            RegexOptions.IgnoreCase);
        
        if (mainNavMatch.Success)
        {
            mainNavContent = mainNavMatch.Groups["content"].Value.Trim();
        }
        else
        {
            return InjectInterceptorOnly(htmlContent); // fallback: only interceptor
        }
        
        // --- Extract inner content of the #footer div ---
        var footerContent = string.Empty;
        Match footerTagMatch = Regex.Match(navHtml, @"<div[^>]*\bid\s*=\s*[""']footer[""'][^>]*>", RegexOptions.IgnoreCase);
        if (footerTagMatch.Success)
        {
            // Finds the end of the footer div by counting nesting: a "<div" seen before the next
            // "</div>" raises depth, each "</div>" lowers it, and content is cut when depth
            // reaches 0. Example: for <div id="footer"><div>a</div>b</div>, the inner open makes
            // depth 2, the first close 1, the second close 0, giving "<div>a</div>b".
            int start = footerTagMatch.Index + footerTagMatch.Length;
            int depth = 1;
            int i = start;
            while (depth > 0 && i < navHtml.Length)
            {
                var nextOpen = navHtml.IndexOf("<div", i, StringComparison.OrdinalIgnoreCase);
                var nextClose = navHtml.IndexOf("</div>", i, StringComparison.OrdinalIgnoreCase);
                // If the footer is never closed, the scan stops with footerContent still empty, so
                // no footer is injected later.
                if (nextClose == -1) break;
                // i moves past the tag just counted (4 characters for "<div", 6 for "</div>") so
                // the next search starts after it.
                if (nextOpen != -1 && nextOpen < nextClose) { depth++; i = nextOpen + 4; }
                else { depth--; if (depth == 0) { footerContent = navHtml.Substring(start, nextClose - start).Trim(); break; } i = nextClose + 6; }
            }
            // Only non-blank footer content is rewritten here and injected further down.
            if (!string.IsNullOrWhiteSpace(footerContent))
            {
                // Convert data-iconpos="none" → default (remove it)
                footerContent = Regex.Replace(footerContent, @"\bdata-iconpos\s*=\s*[""']none[""']", "", RegexOptions.IgnoreCase);

                // Wrap Topic and Menu buttons in correct grid cells
                footerContent = Regex.Replace(footerContent,
                    @"<li>\s*(<a[^>]*\bid\s*=\s*[""']topicBtn[""'][^>]*>)",
                    @"<li class=""ui-block-a"">$1",
                    RegexOptions.IgnoreCase);
                footerContent = Regex.Replace(footerContent,
                    @"<li>\s*(<a[^>]*\bid\s*=\s*[""']menuButton[""'][^>]*>)",
                    @"<li class=""ui-block-b"">$1",
                    RegexOptions.IgnoreCase);

                // Fix grid container so two-column layout works under jQM
                footerContent = Regex.Replace(footerContent,
                    @"class\s*=\s*""ui-grid-b""",
                    @"class=""ui-grid-b ui-grid-a""",
                    RegexOptions.IgnoreCase);
            }
        }

        // Replace the global mainNav div with the full div
        string navDivFull = "<div data-role=\"popup\" id=\"mainNav\" data-theme=\"b\" data-overlay-theme=\"b\" data-dismissible=\"true\" data-position-fixed=\"true\" class=\"fixed-overlay\">\n" + mainNavContent.Replace("$", "$$") + "\n</div>";
        // navDivFull doubles each $ in the nav content because it is used as a Regex.Replace
        // replacement, where $ starts a substitution; the popup attributes are fixed here whatever
        // the source element carried. The pattern matches a commented-out mainNav opening tag
        // followed by a <!--/popup--> marker.
        string commentPattern = @"<!--\s*<div[^>]*\bid\s*=\s*[""']mainNav[""'][^>]*>\s*-->\s*<!--/popup-->";
        if (Regex.IsMatch(htmlContent, commentPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline))
        {
            // Every placeholder occurrence is replaced, not just the first.
            htmlContent = Regex.Replace(htmlContent, commentPattern, navDivFull, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
        else
        {
            // Fallback: replace any existing <div id="mainNav">...</div> with correct one
            string existingMainNavPattern = @"<div[^>]*\bid\s*=\s*[""']mainNav[""'][^>]*>[\s\S]*?</div>";
            if (Regex.IsMatch(htmlContent, existingMainNavPattern, RegexOptions.IgnoreCase))
            {
                // The lazy [\s\S]*? ends the replaced span at the first </div> after the mainNav
                // opening tag.
                htmlContent = Regex.Replace(htmlContent, existingMainNavPattern, navDivFull, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            else
            {
                // Last resort: inject before footer
                string footerPattern = @"(<div[^>]*data-role\s*=\s*[""']footer[""'])";
                if (Regex.IsMatch(htmlContent, footerPattern, RegexOptions.IgnoreCase))
                {
                    // $1 re-emits the captured footer opening fragment after the nav, so the nav
                    // lands directly before the footer; with no footer div either, the nav is not
                    // inserted at all.
                    htmlContent = Regex.Replace(htmlContent, footerPattern, navDivFull + "\n\t\t$1", RegexOptions.IgnoreCase);
                }
            }
        }
        
        // Inject footer content into the static footer div
        if (!string.IsNullOrWhiteSpace(footerContent))
        {
            // Fill the empty footer container
            string footerFixedPattern = @"(<div[^>]*\bid\s*=\s*[""']footer[""'][^>]*>)\s*(</div>)";
            // Matches only a footer whose tags hold nothing but whitespace; groups 1 and 2 keep
            // its original opening and closing tags around the new content.
            Match footerFixedMatch = Regex.Match(htmlContent, footerFixedPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (footerFixedMatch.Success)
            {
                string replacement = $"{footerFixedMatch.Groups[1].Value}\n{footerContent}\n\t\t{footerFixedMatch.Groups[2].Value}";
                // The replacement string is literal text, so $ is doubled to stop Regex.Replace
                // reading it as a group reference.
                htmlContent = Regex.Replace(htmlContent, footerFixedPattern, replacement.Replace("$", "$$"), RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            else
            {
                // Fallback: replace any existing <div id="footer">...</div>
                string existingFooterPattern = @"<div[^>]*\bid\s*=\s*[""']footer[""'][^>]*>[\s\S]*?</div>";
                Match existingFooter = Regex.Match(htmlContent, existingFooterPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (existingFooter.Success)
                {
                    // Here the page's own footer opening tag is dropped and a fixed jQuery Mobile
                    // footer tag is written instead. Remove then Insert at the same index replaces
                    // exactly the matched span without a regex substitution, so no $ escaping is
                    // needed.
                    string fixedFooter = "<div data-role=\"footer\" id=\"footer\" data-position=\"fixed\" data-theme=\"b\" data-tap-toggle=\"false\">\n" + footerContent + "\n\t\t</div>";
                    htmlContent = htmlContent.Remove(existingFooter.Index, existingFooter.Length)
                                             .Insert(existingFooter.Index, fixedFooter);
                }
            }
        }
        
        // ALWAYS inject jQuery interceptor to block any page-level $.load() calls
        htmlContent = InjectInterceptor(htmlContent);
        
        return htmlContent;
    }
    
    /// <summary>
    /// Inlines MP3 audio from source tags as base64 data URIs, resolving each path against the
    /// app's Assets/html folder rather than htmlFolderPath.
    /// </summary>
    public string FlattenSourceAssets(string htmlContent, string htmlFolderPath)
    {
        foreach (Match match in AudioSourceRegex().Matches(htmlContent))
        {
            var url = match.Groups["src"].Value;
            // A single leading prefix is stripped: "../../audio/x.mp3" becomes "audio/x.mp3",
            // which then resolves to Assets/html/audio/x.mp3.
            if (url.StartsWith("../../"))
                url = url.Split("../../")[1]; //strip out all other relative paths as the file should be in /Assets/html/
            else if (url.StartsWith("../"))
                url = url.Split("../")[1]; //strip out all other relative paths as the file should be in /Assets/html/
            else if (url.StartsWith("./"))
                url = url.Split("./")[1]; //strip out all other relative paths as the file should be in /Assets/html/
            
            url = fileAccessService.CombinePaths(fileAccessService.Assets, "html", url);

            if (fileAccessService.FileExists(url))
            {
                byte[] audioBytes = File.ReadAllBytes(url);
                // The matches were taken from the string as it was before the loop. string.Replace
                // swaps every occurrence of the src text in the whole document, so identical
                // references elsewhere change too, and the MIME type is always audio/mpeg.
                htmlContent = htmlContent.Replace(match.Groups["src"].Value, $"data:audio/mpeg;base64,{Convert.ToBase64String(audioBytes)}");
            }
        }

        return htmlContent;
    }

    /// <summary>
    /// Inserts a script just before the first &lt;/head&gt;. It wraps jQuery's $.fn.load so that
    /// URLs mentioning mainNav-, #mainNav or #footer load nothing; a callback given as the second
    /// argument is still called about 10 ms later with an empty 'success' response. Other loads go
    /// to the original function. It also switches #topicBtn from a top icon to a left icon on
    /// pagecreate and pageshow.
    /// </summary>
    private string InjectInterceptor(string htmlContent)
    {
        // Simple and compatible jQuery interceptor
        int headEndIndex = htmlContent.IndexOf("</head>", StringComparison.OrdinalIgnoreCase);
        // If </head> is missing or at position 0, nothing is inserted. There is no check for an
        // earlier copy, so each call adds another one.
        if (headEndIndex > 0)
        {
            // The script runs where it sits, so jQuery must already be loaded by an earlier head
            // script; otherwise it only logs an error.
            htmlContent = htmlContent.Insert(headEndIndex,
                "\n<script>\n" +
                "(function() {\n" +
                "  if (typeof $ === 'undefined') {\n" +
                "    console.error('[INTERCEPTOR] jQuery not loaded!');\n" +
                "    return;\n" +
                "  }\n" +
                "\n" +
                "  // Preserve original $.fn.load patch\n" +
                "  var originalLoad = $.fn.load;\n" +
                "  $.fn.load = function(url) {\n" +
                "    if (url && (url.indexOf('mainNav-') >= 0 || url.indexOf('#mainNav') >= 0 || url.indexOf('#footer') >= 0)) {\n" +
                "      var callback = arguments[1];\n" +
                "      if (typeof callback === 'function') {\n" +
                "        var self = this;\n" +
                "        setTimeout(function() { callback.call(self, '', 'success', {}); }, 10);\n" +
                "      }\n" +
                "      return this;\n" +
                "    }\n" +
                "    return originalLoad.apply(this, arguments);\n" +
                "  };\n" +
                "\n" +
                "  // --- NEW: fix footer icons after jQM enhancement ---\n" +
                "  $(document).on('pagecreate pageshow', function() {\n" +
                "    var btn = $('#topicBtn');\n" +
                "    if (btn.length) {\n" +
                "      btn.removeClass('ui-btn-icon-top').addClass('ui-btn-icon-left');\n" +
                "      console.log('[TopicBtnFix] footer icon alignment corrected');\n" +
                "    }\n" +
                "  });\n" +
                "})();\n" +
                "</script>");
        }
        return htmlContent;
    }

    /// <summary>
    /// Used by the fallback paths of InlineMainNav; behaves the same as InjectInterceptor.
    /// </summary>
    private string InjectInterceptorOnly(string htmlContent)
    {
        // Fallback when no nav file found - just put interceptor
        htmlContent = InjectInterceptor(htmlContent);
        return htmlContent;
    }

    public string FlattenVideoAssets(string htmlContent, string htmlFolderPath)
    {
        //Extract the source reference
        Match sourceMatch = VideoSourceRegex().Match(htmlContent);
        if (!string.IsNullOrWhiteSpace(sourceMatch.Value) && !sourceMatch.Value.Contains("emcms://"))
        {
            htmlContent = VideoSourceRegex().Replace(htmlContent,
                                                     match =>
                                                     {
                                                         var original = match.Groups["src"].Value.Replace("/", Path.DirectorySeparatorChar.ToString());

                                                         if (original.StartsWith("./"))
                                                             return match.Value;

                                                         if (original.StartsWith("../../"))
                                                             original = original.Split("../../")[1]; //strip out all other relative paths as the file should be in /Assets/html/
                                                         else if (original.StartsWith("../"))
                                                             original = original.Split("../")[1]; //strip out all other relative paths as the file should be in /Assets/html/

                                                         var fileUrl = match.Value.Replace(original, $"emcms://local/{original}");

                                                         if (fileUrl.StartsWith("<source src=\"../emcms://"))
                                                             fileUrl = fileUrl.Replace("../", "");
                                                         else if (fileUrl.StartsWith("<source src=\"../../emcms://"))
                                                             fileUrl = fileUrl.Replace("../../", "");

                                                         return fileUrl;
                                                     });
        }
        
        // Poster paths resolve against htmlFolderPath; a missing file leaves the attribute as
        // written.
        if (!string.IsNullOrWhiteSpace(VideoPosterRegex().Match(htmlContent).Value))
        {
            htmlContent = VideoPosterRegex().Replace(htmlContent,
                                                     match =>
                                                     {
                                                         var src = match.Groups["poster"].Value.Replace("/", Path.DirectorySeparatorChar.ToString());
                                                         var filePath = Path.Combine(htmlFolderPath, src);

                                                         if (!File.Exists(filePath)) return match.Value;

                                                         var bytes = File.ReadAllBytes(filePath);
                                                         var ext = Path.GetExtension(filePath).TrimStart('.').ToLowerInvariant();
                                                         var mime = ext switch
                                                                    {
                                                                        "png"          => "image/png",
                                                                        "jpg" or "jpeg" => "image/jpeg",
                                                                        "gif"          => "image/gif",
                                                                        _              => "application/octet-stream"
                                                                    };

                                                         var replacement = $"data:{mime};base64,{Convert.ToBase64String(bytes)}";
                                                         return match.Value.Replace(match.Groups["poster"].Value, replacement);
                                                     });
        }

        return htmlContent;
    }

    /// <summary>
    /// Matches whole link tags whose href ends in .css, in either quote style, capturing the path.
    /// </summary>
    [GeneratedRegex(@"<link[^>]+href\s*=\s*['""](?<path>[^'""]+\.css)['""][^>]*>", RegexOptions.IgnoreCase, "en-US")]
    private static partial Regex StyleRegex();

    /// <summary>
    /// Each stylesheet link becomes a style block holding the file's CSS, with imports and url()
    /// assets inlined relative to the stylesheet's own folder. The print and icon skips only
    /// recognise those attributes when written with double quotes exactly as checked.
    /// </summary>
    public string FlattenStyleAssets(string htmlContent, string htmlFolderPath)
    {
        var modifiedContent = htmlContent;

        // Matches come from the original text, and Replace on modifiedContent swaps every
        // identical link tag at once.
        foreach (Match match in StyleRegex().Matches(modifiedContent))
        {
            try
            {
                //Skip if print
                if (match.Value.Contains("media=\"print\""))
                    continue;

                //top level stylesheets don't have rel="icon" - we can skip it here.
                if (match.Value.Contains("rel=\"icon\""))
                    continue;

                var relativePath = match.Groups["path"].Value; // e.g. "../_base/jquery.mobile/jquery.mobile-1.4.5.min.css"
                var scriptPath = Path.Combine(htmlFolderPath, relativePath.Replace("/", Path.DirectorySeparatorChar.ToString()));
                // directPath is the stylesheet's folder, the base for its relative @import and
                // url() paths.
                var directPath = Path.GetDirectoryName(scriptPath);
                
                if (directPath is null || !File.Exists(scriptPath))
                    continue;

                // Applies only for the package name compared here and only when the sibling file
                // exists; directPath stays the same folder.
                if (scriptPath.Contains(".min.css") &&
                    AppInfo.PackageName == "mil.navy.zenlator" &&
                    fileAccessService.FileExists(scriptPath.Replace(".min.css", ".css")))
                    //minification may have failed last time and we may have a unminfied version that renames to the above min pattern - if that's the case, use the unmin instead
                    scriptPath = scriptPath.Replace(".min.css", ".css");
                
                var content = File.ReadAllText(scriptPath);
                
                // Writing </style> as <\/style> keeps CSS text from closing the inline style
                // element early.
                var replacement = InlineCss(content, directPath).Replace("</style>", "<\\/style>");

                modifiedContent = modifiedContent.Replace(match.Value, $"<style>{replacement}</style>");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);

                // Returning htmlContent rather than modifiedContent discards stylesheets already
                // inlined in this call.
                return htmlContent;
            }
        }

        return modifiedContent;
    }

    /// <summary>
    /// Matches only script tags with a .js src and an empty body closed by &lt;/script&gt;; scripts
    /// with inline content are not matched.
    /// </summary>
    [GeneratedRegex(@"<script[^>]+src\s*=\s*['""](?<path>[^'""]+\.js)['""][^>]*>\s*</script>", RegexOptions.IgnoreCase, "en-US")]
    private static partial Regex JavaScriptRegex();

    /// <summary>
    /// Each external script tag becomes an inline script holding the file's text. A missing file
    /// still replaces the tag, with an empty script, so the reference is dropped.
    /// </summary>
    public string FlattenScriptAssets(string htmlContent, string htmlFolderPath)
    {
        var modifiedContent = htmlContent;

        foreach (Match match in JavaScriptRegex().Matches(modifiedContent))
        {
            try
            {
                var relativePath = match.Groups["path"].Value;
                var scriptFilePath = Path.Combine(htmlFolderPath, relativePath.Replace("/", Path.DirectorySeparatorChar.ToString()));
                
                // Prefers the unminified .js only for the package name compared here, and only
                // when it exists.
                if (scriptFilePath.Contains(".min.js") && AppInfo.PackageName == "mil.navy.zenlator" && fileAccessService.FileExists(scriptFilePath.Replace(".min.js", ".js")))
                    scriptFilePath = scriptFilePath.Replace(".min.js", ".js");
                
                var fileContent = File.Exists(scriptFilePath) ? File.ReadAllText(scriptFilePath) : string.Empty;
                // Any script open or close tags inside the file text are removed, so the inline
                // element cannot be closed early.
                fileContent = Regex.Replace(fileContent, "<\\/?script[^>]*>", string.Empty, RegexOptions.IgnoreCase); //pulled script tags out
                modifiedContent = modifiedContent.Replace(match.Value, $"<script>{fileContent}</script>");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);

                // As with styles, any failure returns the untouched input, undoing earlier
                // replacements in this call.
                return htmlContent;
            }
        }

        return modifiedContent;
    }

    /// <summary>
    /// Removes script tags loading jquery.min.js, date-format.js, FormFunctionality.js,
    /// FormParser.js or FormValidation.js. The patterns are case-sensitive and need at least one
    /// character before the file name, so src="./FormParser.js" is removed but src="FormParser.js"
    /// is not.
    /// </summary>
    public string SanitizeTrunkFormReferences(string htmlContent)
    {
        if (RegexJqueryMinJs().IsMatch(htmlContent))
            htmlContent = RegexJqueryMinJs().Replace(htmlContent, string.Empty);
        if (RegexDateFormatJs().IsMatch(htmlContent))
            htmlContent = RegexDateFormatJs().Replace(htmlContent, string.Empty);
        if (RegexFormFunctionalityJs().IsMatch(htmlContent))
            htmlContent = RegexFormFunctionalityJs().Replace(htmlContent, string.Empty);
        if (RegexFormParserJs().IsMatch(htmlContent))
            htmlContent = RegexFormParserJs().Replace(htmlContent, string.Empty);
        if (RegexFormValidationJs().IsMatch(htmlContent))
            htmlContent = RegexFormValidationJs().Replace(htmlContent, string.Empty);
        
        return htmlContent;
    }

    /// <summary>
    /// Reads a script from the app package under RequiredAssets and inlines it after the first
    /// &lt;head&gt;. If the exact script text is already in the page, the HTML is returned
    /// unchanged, so repeated calls add it once.
    /// </summary>
    public async Task<string> InsertScriptTagAsync(string htmlContent, string relativeScriptPath)
    {
        var scriptPath = $"RequiredAssets/{relativeScriptPath}";
        
        await using var fileStream = await FileSystem.Current.OpenAppPackageFileAsync(scriptPath);
        using var reader = new StreamReader(fileStream);
        var scriptContent = await reader.ReadToEndAsync();

        if (htmlContent.Contains(scriptContent))
            return htmlContent;

        var scriptTag = $"<script type='text/javascript'>{scriptContent}</script>";
        
        var index = htmlContent.IndexOf("<head>", StringComparison.OrdinalIgnoreCase);
       
        // Only a bare <head> tag is found; a tag with attributes such as <head lang="en"> means
        // nothing is inserted. Placed first in the head, the script runs before the page's other
        // head scripts.
        return index >= 0 ? htmlContent.Insert(index + "<head>".Length, scriptTag) : htmlContent;
    }

    /// <summary>
    /// Same flow as InsertScriptTagAsync, but the file is inlined as a style element. Being first
    /// in the head, its rules come earlier in the cascade, so the page's own equally specific rules
    /// override them.
    /// </summary>
    public async Task<string> InsertStyleSheetTagAsync(string htmlContent, string relativeStylePath)
    {
        var styleSheetPath = $"RequiredAssets/{relativeStylePath}";
        
        await using var fileStream = await FileSystem.Current.OpenAppPackageFileAsync(styleSheetPath);
        using var reader = new StreamReader(fileStream);
        var styleSheetContent = await reader.ReadToEndAsync();

        if (htmlContent.Contains(styleSheetContent))
            return htmlContent;

        var styleTag = $"<style>{styleSheetContent}</style>";
        
        var index = htmlContent.IndexOf("<head>", StringComparison.OrdinalIgnoreCase);
       
        return index >= 0 ? htmlContent.Insert(index + "<head>".Length, styleTag) : htmlContent;
    }

    private string InlineCss(string cssContent, string basePath)
    {
        // 1️⃣ Inline CSS imports (@import)
        cssContent = Regex.Replace(cssContent,
                                   @"@import\s+['""](?<importPath>[^'""]+)['""]\s*;",
                                   match =>
                                   {
                                       var importPath = match.Groups["importPath"].Value;
                                       var filePath = Path.Combine(basePath, importPath.Replace("/", Path.DirectorySeparatorChar.ToString()));

                                       if (!File.Exists(filePath))
                                           return string.Empty; // remove missing import silently

                                       var importedContent = File.ReadAllText(filePath);
                                       return InlineCss(importedContent, Path.GetDirectoryName(filePath)!); // recursive
                                   },
                                   RegexOptions.IgnoreCase);

        // 2️⃣ Inline images and other url() references
        cssContent = Regex.Replace(cssContent,
                                   @"url\(['""]?(?<imgPath>[^'""\)]+)['""]?\)",
                                   match =>
                                   {
                                       // url() values in imported files were already turned into
                                       // data URIs by the recursive call; these do not exist as
                                       // files, so this pass leaves them as written.
                                       var imgPath = match.Groups["imgPath"].Value;
                                       var filePath = Path.Combine(basePath, imgPath.Replace("/", Path.DirectorySeparatorChar.ToString()));

                                       if (!File.Exists(filePath))
                                           return match.Value; // leave url as-is if missing

                                       var ext = Path.GetExtension(filePath).TrimStart('.').ToLowerInvariant();
                                       var mime = ext switch
                                                  {
                                                      "png"          => "image/png",
                                                      "jpg" or "jpeg" => "image/jpeg",
                                                      "gif"          => "image/gif",
                                                      "svg"          => "image/svg+xml",
                                                      _              => "application/octet-stream"
                                                  };

                                       var base64 = Convert.ToBase64String(File.ReadAllBytes(filePath));
                                       // Example: url(img/b.gif) in a stylesheet in /css becomes
                                       // url('data:image/gif;base64,...') read from
                                       // /css/img/b.gif.
                                       return $"url('data:{mime};base64,{base64}')";
                                   },
                                   RegexOptions.IgnoreCase);
        
        return cssContent;
    }

    /// <summary>
    /// Used by SanitizeTrunkFormReferences; the doubled quotes in the verbatim string put ' and "
    /// into the character class.
    /// </summary>
    [GeneratedRegex(@"<script[^>]+src\s*=\s*['""""](?<path>[^'""]+jquery\.min\.js)['""""][^>]*>\s*</script>")]
    private static partial Regex RegexJqueryMinJs();

    [GeneratedRegex(@"<script[^>]+src\s*=\s*['""""](?<path>[^'""]+date-format\.js)['""""][^>]*>\s*</script>")]
    private static partial Regex RegexDateFormatJs();

    [GeneratedRegex(@"<script[^>]+src\s*=\s*['""""](?<path>[^'""]+FormFunctionality\.js)['""""][^>]*>\s*</script>")]
    private static partial Regex RegexFormFunctionalityJs();

    [GeneratedRegex(@"<script[^>]+src\s*=\s*['""""](?<path>[^'""]+FormParser\.js)['""""][^>]*>\s*</script>")]
    private static partial Regex RegexFormParserJs();

    [GeneratedRegex(@"<script[^>]+src\s*=\s*['""""](?<path>[^'""]+FormValidation\.js)['""""][^>]*>\s*</script>")]
    private static partial Regex RegexFormValidationJs();

    /// <summary>
    /// Without IgnoreCase, the tag name and extension must be lower case, so a .PNG poster is not
    /// matched.
    /// </summary>
    [GeneratedRegex(@"<video[^>]+poster\s*=\s*['""](?<poster>[^'""]+\.(png|jpg|jpeg|gif))['""]")]
    private static partial Regex VideoPosterRegex();

    /// <summary>
    /// Case-sensitive like the poster pattern, so only lower-case source tags ending in .mp4 are
    /// matched.
    /// </summary>
    [GeneratedRegex(@"<source[^>]+src\s*=\s*['""](?<src>[^'""]+\.(mp4))['""]")]
    private static partial Regex VideoSourceRegex();

    /// <summary>
    /// Matches MP3 sources for FlattenSourceAssets, with the same case-sensitivity as the video
    /// patterns.
    /// </summary>
    [GeneratedRegex(@"<source[^>]+src\s*=\s*['""](?<src>[^'""]+\.(mp3))['""]")]
    private static partial Regex AudioSourceRegex();
}
