namespace Welrodex.Constants;

public abstract class Protocol
{
    #region Protocol String Constants
    
    /// <summary>
    /// Bare scheme names without '://'; being const, they are inlined into calling code at compile
    /// time.
    /// </summary>
    public const string App = "app";
    public const string Category = "category";
    public const string Content = "content";
    public const string Drawable = "drawable";
    public const string EDivo = "edivo";
    public const string Emcms = "emcms";
    public const string File = "file";
    public const string Form = "form";
    public const string Http = "http";
    public const string Https = "https";
    public const string Image = "image";
    public const string JsBridge = "jsbridge";
    public const string Link = "link";
    public const string Mailto = "mailto";
    public const string Map = "domamap";
    public const string MapLocation = "maplocation";
    public const string Notes = "notes";
    public const string PdfViewer = "pdfviewer";
    public const string PrintForm = "printform";
    public const string Review = "review";
    public const string ReviewSet = "reviewset";
    public const string Share = "share";
    public const string Sms = "sms";
    public const string Telephone = "tel";
    public const string Video = "video";
    
    #endregion
    
    #region Protocol Constants
    
    public const string Delimiter = "://";
    /// <summary>
    /// These are computed properties, so each read builds a new string, and they can't be used
    /// where a constant is required, such as a switch case label.
    /// </summary>
    public static string AppProtocol => $"{App}{Delimiter}";
    public static string CategoryProtocol => $"{Category}{Delimiter}";
    public static string ContentProtocol => $"{Content}{Delimiter}";
    public static string DrawableProtocol => $"{Drawable}{Delimiter}";
    public static string EDivoProtocol => $"{EDivo}{Delimiter}";
    public static string EmcmsProtocol => $"{Emcms}{Delimiter}";
    public static string FileProtocol => $"{File}{Delimiter}";
    public static string FormProtocol => $"{Form}{Delimiter}";
    public static string HttpProtocol => $"{Http}{Delimiter}";
    public static string HttpsProtocol => $"{Https}{Delimiter}";
    public static string ImageProtocol => $"{Image}{Delimiter}";
    public static string JsBridgeProtocol => $"{JsBridge}{Delimiter}";
    public static string LinkProtocol => $"{Link}{Delimiter}";
    public static string MailtoProtocol => $"{Mailto}{Delimiter}";
    public static string MapProtocol => $"{Map}{Delimiter}";
    public static string MapLocationProtocol => $"{MapLocation}{Delimiter}";
    public static string NotesProtocol => $"{Notes}{Delimiter}";
    public static string PdfViewerProtocol => $"{PdfViewer}{Delimiter}";
    public static string PrintFormProtocol => $"{PrintForm}{Delimiter}";
    public static string ReviewProtocol => $"{Review}{Delimiter}";
    public static string ReviewSetProtocol => $"{ReviewSet}{Delimiter}";
    public static string ShareProtocol => $"{Share}{Delimiter}";
    public static string SmsProtocol => $"{Sms}{Delimiter}";
    public static string TelephoneProtocol => $"{Telephone}{Delimiter}";
    public static string VideoProtocol => $"{Video}{Delimiter}";
    
    public static readonly string LoadHelpPageProtocol = AppProtocol + "LoadHelpPage";
    #endregion
}
