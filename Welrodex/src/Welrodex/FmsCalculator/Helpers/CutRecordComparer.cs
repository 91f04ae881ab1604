/*
 * Orders FmsCutRecords by cycle, then ordinal exam rate, NEC group, paygrade and branch class, so
 * a SortedSet using it treats records equal on all five as duplicates.
 */
using Welrodex.FmsCalculator.Models;

namespace Welrodex.FmsCalculator.Helpers;

public class CutRecordComparer : IComparer<FmsCutRecord>
{
    public int Compare(FmsCutRecord? x, FmsCutRecord? y)
    {
        // A null on either side compares equal to anything.
        if (x == null || y == null)
        {
            return 0;
        }

        if (x.Cycle > y.Cycle)
        {
            return 1;
        }

        if (x.Cycle < y.Cycle)
        {
            return -1;
        }

        var examRateComparison = string.Compare(x.ExamRate, y.ExamRate, StringComparison.Ordinal);
        if (examRateComparison != 0)
        {
            return examRateComparison;
        }
        
        if (x.NecGroup > y.NecGroup)
        {
            return 1;
        }

        if (x.NecGroup < y.NecGroup)
        {
            return -1;
        }
        
        // Paygrade is compared by its underlying enum value.
        if (x.Paygrade > y.Paygrade)
        {
            return 1;
        }

        if (x.Paygrade < y.Paygrade)
        {
            return -1;
        }

        return string.Compare(x.BranchClass, y.BranchClass, StringComparison.Ordinal);
    }
}
