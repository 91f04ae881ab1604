/*
 * Lower-case URL scheme names, joined to the rest of a URL with DELIMITER.
 */
namespace WELRODEX.Constants
{
    public static class Protocols
    {
        public const string APP = "app";
        public const string EDIVO = "edivo";
        public const string PDF_VIEWER = "pdfviewer";
        public const string TELEPHONE = "tel";
        public const string HTTP = "http";
        public const string HTTPS = "https";
        public const string FILE = "file";
        public const string MAILTO = "mailto";
        public const string LINK = "link";
        public const string CONTENT = "content";
        public const string CATEGORY = "category";
        /// <summary>
        /// The value is domamap, not the member name.
        /// </summary>
        public const string MAP = "domamap";
        public const string IMAGE = "image";
        public const string VIDEO = "video";
        public const string FORM = "form";
        public const string MAPLOCATION = "maplocation";
        public const string JSBRIDGE = "jsbridge";
        public const string EMCMS = "emcms";
        public const string NOTES = "notes";
        public const string DRAWABLE = "drawable";

        public const string REVIEW = "review";

        public const string DELIMITER = "://";
    }
}
