/*
 * Groups credentials under a titled header for a grouped list. The group is itself a list holding
 * a copy of the items. Reading GroupHeaderLayout picks three columns when the icon is shown and
 * two otherwise, and in the second case it also moves the layout positions that header cells bind
 * to.
 */
using Welrodex.Helpers;
using Welrodex.Models.TeldeNor.Credential;

namespace Welrodex.TeldeNor.Models;

public class CareerAreaCredentialGroup(
    bool                 showIcon,
    string               title,
    List< Credential > items)
    : List< Credential >(items)
{
    public string GroupTitle    { get; set; } = title;
    public string GroupSubTitle { get; set; }
    /// <summary>
    /// Counted once at construction, so later adds or removes on the group leave it unchanged.
    /// </summary>
    public int    GroupCount    { get; set; } = items.Count;
    public bool   ShowGroupIcon { get; set; } = showIcon;

    public int LayoutPositionZero { get; set; } = 0;
    public int LayoutPositionOne  { get; set; } = 1;
    public int LayoutPositionTwo  { get; set; } = 2;

    public ColumnDefinitionCollection GroupHeaderLayout
    {
        get
        {
            if (ShowGroupIcon)
            {
                return new ColumnDefinitionCollection
                       {
                           new ColumnDefinition { Width = GridLength.Auto },
                           new ColumnDefinition { Width = GridLength.Star },
                           new ColumnDefinition { Width = GridLength.Auto }
                       };
            }

            // Without the icon column, the title and trailing cells shift left to columns 0 and 1.
            // This happens only when the getter runs, and nothing here sets them back to 1 and 2.
            LayoutPositionOne = 0;
            LayoutPositionTwo = 1;

            return new ColumnDefinitionCollection
                   {
                       new ColumnDefinition { Width = GridLength.Star },
                       new ColumnDefinition { Width = GridLength.Auto }
                   };
        }
    }

    public ImageSource GroupIcon { get; } = new FontImageSource
                                            {
                                                Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ??
                                                        Color.FromRgb(255, 255, 255),
                                                Glyph = "\uF430",
                                                Size  = 16
                                            };
}
