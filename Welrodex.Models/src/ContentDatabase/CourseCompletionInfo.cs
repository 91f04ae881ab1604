/*
 * A row of the CourseCompletionInfo table: the certificate path, pretest flags and a completion
 * date. CompletionDate is a non-nullable DateTime, so it always holds some value, and
 * CompletionDateIsSet tells whether that value was recorded.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("CourseCompletionInfo")]
public sealed class CourseCompletionInfo
{
    [PrimaryKey, Column("CourseCompletionInfoId")]
    public Guid CourseCompletionInfoId { get; set; }

    [Column("CourseCompletionInfoDODID")]
    public string CourseCompletionInfoDODID { get; set; }

    [Column("CompletionCertificatePath")]
    public string CompletionCertificatePath { get; set; }

    [Column("PretestCourseOverriden")]
    public bool PretestCourseOverriden { get; set; }

    [Column("PretestTaken")]
    public bool PretestTaken { get; set; }

    [Column("CompletionDate")]
    public DateTime CompletionDate { get; set; }

    [Column("CompletionDateIsSet")]
    public bool CompletionDateIsSet { get; set; }
}
