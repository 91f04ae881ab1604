namespace Welrodex.Models.Generic;

/// <summary>
/// The kind of an object the content server hands out, told by its file extension.
/// </summary>
public static class EmcmsObject
{
    /// <summary>
    /// Regular and Normal name the same kind as Course (a content configuration package), Video the
    /// same as Media and Document the same as Pdf.
    /// </summary>
    public enum ConfigurationType
    {
        None,
        Unknown,
        Course,
        CourseBundle,
        CourseAssets,
        HtmlPage,
        Image,
        Pdf,
        Media,
        Qdc,
        Qpi,
        InitializationSelection,
        CyberVac,
        WebView,
        OfflineModeApp,
        DevelopmentApp,
        IntuneType1,
        SafetyCulture,
        LearningHubApp,
        Npdm,
        EmbeddedPlayer,
        Regular = Course,
        Normal = Course,
        Video = Media,
        Document = Pdf
    }

    /// <summary>
    /// ".zip" is a content configuration, ".dpk" a packed HTML page; null or empty gives None and an
    /// extension not listed gives Unknown. The leading dot and the case do not matter.
    /// </summary>
    public static ConfigurationType GetConfigurationType(string extension)
    {
        if (string.IsNullOrEmpty(extension))
            return ConfigurationType.None;

        return extension.ToLower().TrimStart('.') switch
        {
            "zip" => ConfigurationType.Course,
            "dpk" => ConfigurationType.HtmlPage,
            "gif" or "jpg" or "jpeg" or "png" => ConfigurationType.Image,
            "pdf" => ConfigurationType.Pdf,
            "mp4" or "mp3" => ConfigurationType.Media,
            _ => ConfigurationType.Unknown
        };
    }
}
