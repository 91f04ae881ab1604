/*
 * Kinds of configuration item. ZIP is 0, so default(ConfigurationType) is ZIP, not Unknown or
 * None.
 */
namespace WELRODEX.Data.Models
{
    public enum ConfigurationType
    {
        ZIP,
        Video,
        Image,
        Audio,
        PDF,
        TXT,
        HTML,
        DPK,
        MS_PowerPoint,
        MS_Word,
        Configuration,
        Configuration_Default,
        Unknown,
        None,
        TRB,
        Course
    }
}
