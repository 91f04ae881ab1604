/*
 * Each glyph is a static, settable property initialised from a BootstrapIcons constant, so an
 * assignment replaces the glyph for all code that reads the property afterwards; nothing here
 * restores the starting value.
 */
using Welrodex.Constants;

namespace Welrodex.Models.Generic;

/// <summary>
/// The icon-font glyphs (BootstrapIcons) shown as a link's or category's action icon, one per content
/// type, and the favorite star.
/// </summary>
public static class IconSet
{
    /// <summary>
    /// A right-pointing chevron here, while LinkCollapsedIconImage holds the downward one.
    /// </summary>
    public static string LinkIconImage { get; set; } = BootstrapIcons.BiChevronRight;
    public static string LinkCollapsedIconImage { get; set; } = BootstrapIcons.BiChevronDown;
    /// <summary>
    /// The filled star is the active favorite glyph and the outline star on the next line the
    /// inactive one.
    /// </summary>
    public static string LinkFavoriteActiveIconImage { get; set; } = BootstrapIcons.BiStarFill;
    public static string LinkFavoriteInactiveIconImage { get; set; } = BootstrapIcons.BiStar;
    /// <summary>
    /// From here on, each property holds one glyph for the content or action kind its name gives,
    /// with no two sharing a constant.
    /// </summary>
    public static string CommandIconImage { get; set; } = BootstrapIcons.BiGear;
    public static string DocumentIconImage { get; set; } = BootstrapIcons.BiFileEarmarkText;
    public static string EmailIconImage { get; set; } = BootstrapIcons.BiEnvelope;
    public static string FormIconImage { get; set; } = BootstrapIcons.BiPencilSquare;
    public static string GlossaryIconImage { get; set; } = BootstrapIcons.BiBook;
    public static string ImageIconImage { get; set; } = BootstrapIcons.BiImage;
    public static string InterfaceIconImage { get; set; } = BootstrapIcons.BiWindowStack;
    public static string PhoneIconImage { get; set; } = BootstrapIcons.BiTelephone;
    public static string InternalPageIconImage { get; set; } = BootstrapIcons.BiFileText;
    public static string ExternalPageIconImage { get; set; } = BootstrapIcons.BiBoxArrowUpRight;
    public static string QuestionIconImage { get; set; } = BootstrapIcons.BiQuestionCircle;
    public static string QuestionnaireIconImage { get; set; } = BootstrapIcons.BiCardChecklist;
    public static string RoleIconImage { get; set; } = BootstrapIcons.BiPersonBadge;
    public static string RssFeedIconImage { get; set; } = BootstrapIcons.BiRss;
    public static string VideoIconImage { get; set; } = BootstrapIcons.BiPlayCircle;
}
