using System.Threading.Tasks;

namespace Welrodex.Interfaces.Generic;

/// <summary>
/// An interface that implements an html parser/insertion service for loading modules.
/// </summary>
public interface IWebViewHtmlService
{
    /// <summary>
    /// Leveraging regex to insert a JSON script tag.  Also leveraging the anchor tags as containers that are verified
    /// unique strings, removing a portion of the redundant tasks operating on the limiter groups in the base service 
    /// class.
    /// </summary>
    /// <param name="htmlContent">The string view of the contents of the module .html from disk.</param>
    /// <param name="relativeScriptPath">The relative path (relative to the working .html) of the script to place in the script tag.</param>
    /// <returns>Returns a string representation of the input html with an inserted script tag.</returns>
    Task<string> InsertScriptTagAsync(string htmlContent, string relativeScriptPath);

    /// <summary>
    /// Leveraging regex to insert a JSON style tag.  Also leveraging the anchor tags as containers that are verified
    /// unique strings, removing a portion of the redundant tasks operating on the limiter groups in the base service 
    /// class.
    /// </summary>
    /// <param name="htmlContent">The string view of the contents of the module .html from disk.</param>
    /// <param name="relativeStylePath">The relative path (relative to the working .html) of the stylesheet to place in the link tag.</param>
    /// <returns>Returns a string representation of the input html with an inserted script tag.</returns>
    Task<string> InsertStyleSheetTagAsync(string htmlContent, string relativeStylePath);

    /// <summary>
    /// Flattens base64 media assets into raw HTML.  This assumes a single folder.
    /// </summary>
    /// <param name="htmlContent"></param>
    /// <param name="htmlFolderPath"></param>
    /// <returns>Returns a string representation of the input html with flattened media assets.</returns>
    Task<string> FlattenAssetsIntoHtmlAsync(string htmlContent, string htmlFolderPath);

    /// <summary>
    /// Flattens all base64 media assets into raw HTML.
    /// </summary>
    /// <param name="htmlContent"></param>
    /// <param name="htmlFolderPath"></param>
    /// <returns>Returns a string representation of the html with all fattened assets</returns>
    Task<string> FlattenAllAssetsAsync(string htmlContent, string htmlFolderPath);

    /// <summary>
    /// Regex based find/replace string step that Base64 encodes a string and inserts the html source string back into the document.
    /// </summary>
    /// <param name="htmlContent">The string representation of the contents of the module html.</param>
    /// <param name="htmlFolderPath">The path to the module html on disk.</param>
    /// <returns></returns>
    public string FlattenSourceAssets(string htmlContent, string htmlFolderPath);

    /// <summary>
    /// Sanitizes form references before insertion into the DOM.
    /// </summary>
    /// <param name="htmlContent">The string representation of the current html document.</param>
    /// <returns></returns>
    public string SanitizeTrunkFormReferences(string htmlContent);

    /// <summary>
    /// Flattens video source assets with the replacement base 64 encoding that is in the raw assets file itself.
    /// </summary>
    /// <param name="htmlContent">The string representation of the current html document.</param>
    /// <param name="htmlFolderPath">The path to the module html on disk.</param>
    /// <returns></returns>
    public string FlattenVideoAssets(string htmlContent, string htmlFolderPath);

    /// <summary>
    /// Base 64 encodes CSS into the module source html.
    /// </summary>
    /// <param name="htmlContent">The string representation of the current html document.</param>
    /// <param name="htmlFolderPath">The path to the module html on disk.</param>
    /// <returns></returns>
    public string FlattenStyleAssets(string htmlContent, string htmlFolderPath);

    /// <summary>
    /// Base 64 encodes javascript assets into the source html module.
    /// </summary>
    /// <param name="htmlContent">The string representation of the current html document.</param>
    /// <param name="htmlFolderPath">The path to the module html on disk.</param>
    /// <returns></returns>
    public string FlattenScriptAssets(string htmlContent, string htmlFolderPath);
}
