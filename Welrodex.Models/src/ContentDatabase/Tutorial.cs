/*
 * Maps the Tutorial table and turns its stored type string into the TutorialTypes enum through the
 * computed Type property.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Tutorial")]
public sealed class Tutorial
{
    [PrimaryKey, Column("TutorialId")]
    public Guid TutorialId { get; set; }

    [Column("TutorialTarget")]
    public string TutorialTarget { get; set; }

    [Column("TutorialResourceFolderPath")]
    public string TutorialResourceFolderPath { get; set; }

    [Column("TutorialType")]
    public string TutorialType { get; set; }

    [Column("TutorialIsViewed")]
    public bool TutorialIsViewed { get; set; }

    public TutorialTypes Type
    {
        get
        {
            // Matching is exact and case-sensitive, so "slides", "Video" or null all fall to the
            // default branch and read as Slides.
            switch (TutorialType)
            {
                case "Slides": return TutorialTypes.Slides;
                case "Videos": return TutorialTypes.Videos;
                default: return TutorialTypes.Slides;
            }
        }
    }
}

public enum TutorialTypes
{
    Slides,
    Videos
}
