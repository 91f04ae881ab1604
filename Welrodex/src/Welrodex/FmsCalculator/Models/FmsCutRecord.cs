/*
 * Holds one FMS cut entry parsed from a comma-separated line in the order cycle, paygrade, branch
 * class, exam rate, NEC group, cut. On a parse failure, the alert service shows the error and the
 * line, and the record keeps the fields parsed so far with defaults for the rest. GroupString and
 * ToString build display labels, and ToString turns the cycle into a month and year through
 * CycleMonthYearConverter. SortedFmsCutRecordSet keeps records ordered by CutRecordComparer.
 */
using CommunityToolkit.Maui.Alerts;
using Welrodex.FmsCalculator.Enums;
using Welrodex.FmsCalculator.Helpers;
using Welrodex.Interfaces.Generic;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Graphics;

namespace Welrodex.FmsCalculator.Models;

[SuppressMessage("ReSharper", "UnusedMember.Global")]
public class FmsCutRecord
{
    /// <summary>
    /// This field is resolved before the constructor body runs, so App.ServiceProvider must already
    /// be set when any record is created.
    /// </summary>
    private readonly IAlertService _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();

    public int Cycle { get; set; }

    private string MonthAndYear {get{
        var converter = new CycleMonthYearConverter(Cycle);
        return $"{converter.FmsMonth} {converter.Year}";
    }}

    public string FmsCut { get; set; }

    public FmsPayGrade Paygrade { get; set; }
    
    public int NecGroup { get; set; }

    public string BranchClass { get; set; } = string.Empty;
    
    public string ExamRate { get; set; } = string.Empty;

    public FmsCutRecord(string csvLine)
    {
        try
        {
            var values = csvLine.Split(',');
            Cycle = int.Parse(values[0]);
            Paygrade = Enum.Parse<FmsPayGrade>(values[1]);
            BranchClass = values[2];
            ExamRate = values[3];
            NecGroup = int.Parse(values[4]);
            FmsCut = values[5];
        }
        catch (Exception e)
        {
            _alertService.DisplayAlert("Error", $"{e.Message}: {csvLine}", "Okay");
        }
    }

    public string GroupString()
    {
        if (BranchClass == "Canvasser Recruiter")
        {
            return "Canvasser Recruiter";
        }
        
        // A non-positive NEC group shows the bare exam rate; otherwise the group is added in
        // parentheses, so exam rate X with group 3 becomes X(3).
        return NecGroup <= 0 ? ExamRate : $"{ExamRate}({NecGroup})";
    }

    public override string ToString()
    {
        // The cycle is padded to three digits, so cycle 97 reads "Cycle 097 - Aug 2015: " followed
        // by the cut.
        return $"Cycle {Cycle:000} - {MonthAndYear}: {FmsCut}";
    }
}

public class SortedFmsCutRecordSet() : SortedSet<FmsCutRecord>(new CutRecordComparer());
