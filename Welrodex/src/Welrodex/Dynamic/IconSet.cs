/*
 * Groups the icon image names used for each kind of navigation item and link state into one
 * settable object. Each property starts from the matching DynamicStyles value, which is read when
 * the IconSet is constructed. Setting a property on one instance changes only that instance and
 * leaves DynamicStyles untouched.
 */
using Newtonsoft.Json;
using WELRODEX.Settings;


namespace WELRODEX.Dynamic
{
    /// <summary>
    /// Json.NET builds an object through its default constructor and then sets only the properties
    /// found in the input. So any icon absent from the JSON keeps the DynamicStyles value captured
    /// at construction. A later change to DynamicStyles does not update instances that already
    /// exist.
    /// </summary>
    public class IconSet
    {
        public string CategoryNavigationIconImage { get; set; } = DynamicStyles.CategoryNavigationIconImage;
        public string InternalPageIconImage { get; set; } = DynamicStyles.InternalPageIconImage;
        public string ExternalPageIconImage { get; set; } = DynamicStyles.ExternalPageIconImage;
        public string DocumentIconImage { get; set; } = DynamicStyles.DocumentIconImage;
        public string InterfaceIconImage { get; set; } = DynamicStyles.InterfaceIconImage;
        public string VideoIconImage { get; set; } = DynamicStyles.VideoIconImage;
        public string QuestionnaireIconImage { get; set; } = DynamicStyles.QuestionnaireIconImage;
        public string GlossaryIconImage { get; set; } = DynamicStyles.GlossaryIconImage;
        public string RSSFeedIconImage { get; set; } = DynamicStyles.RSSFeedIconImage;
        public string MapIconImage { get; set; } = DynamicStyles.MapIconImage;
        public string MapLocationIconImage { get; set; } = DynamicStyles.MapLocationIconImage;
        public string CommandIconImage { get; set; } = DynamicStyles.CommandIconImage;
        public string EmailIconImage { get; set; } = DynamicStyles.EmailIconImage;
        public string FormIconImage { get; set; } = DynamicStyles.FormIconImage;
        public string PhoneIconImage { get; set; } = DynamicStyles.PhoneIconImage;
        public string RoleIconImage { get; set; } = DynamicStyles.RoleIconImage;
        public string LinkIconImage { get; set; } = DynamicStyles.LinkIconImage;
        public string LinkExpandedIconImage { get; set; } = DynamicStyles.LinkExpandedIconImage;
        public string LinkCollapsedIconImage { get; set; } = DynamicStyles.LinkCollapsedIconImage;
        public string LinkViewedCompleteIconImage { get; set; } = DynamicStyles.LinkViewedCompleteIconImage;
        public string LinkViewedIncompleteIconImage { get; set; } = DynamicStyles.LinkViewedIncompleteIconImage;
        public string LinkNotViewedIconImage { get; set; } = DynamicStyles.LinkNotViewedIconImage;
        public string LinkFavoriteActiveIconImage { get; set; } = DynamicStyles.LinkFavoriteActiveIconImage;
        public string LinkFavoriteInactiveIconImage { get; set; } = DynamicStyles.LinkFavoriteInactiveIconImage;
        public string LinkLockedIconImage { get; set; } = DynamicStyles.LinkLockedIconImage;
    }
}
