/*
 * Converts between an FMS cycle number and its exam month and year. Below cycle 206 there are two
 * cycles a year, with even numbers in February and odd numbers in August. From 206 on, each year
 * takes four numbers, and the residue mod 4 picks the month: 2 is January, 3 is March and 0 is
 * September. Each constructor fills Cycle, FmsMonth and Year from its input. On rejected input,
 * Cycle and Year stay at -1 and FmsMonth keeps its default value.
 */
using Welrodex.FmsCalculator.Enums;
// ReSharper disable VariableHidesOuterVariable

namespace Welrodex.FmsCalculator.Helpers;

public class CycleMonthYearConverter
{
    /// <summary>
    /// This is the cycle for January 2010; all lower cycles use the two-a-year numbering.
    /// </summary>
    public const int ReserveCycleThreshold = 206;
    
    public int Cycle { get; } = -1;
    public FmsMonth FmsMonth { get; }
    public int Year { get; } = -1;

    /// <summary>
    /// Calculates FmsMonth and Year from given cycle.
    /// </summary>
    /// <param name="cycle">Given cycle must be greater than 0</param>
    public CycleMonthYearConverter(int cycle)
    {
        // A zero or negative cycle leaves the -1 values in place.
        if (cycle <= 0)
        {
            return;
        }

        Cycle = cycle;

        var (fmsMonth, year) = CalculateMonthYear(Cycle);
        FmsMonth = fmsMonth;
        Year = year;
    }

    /// <summary>
    /// Calculates cycle from given FmsMonth and year.
    /// </summary>
    /// <param name="fmsMonth">Jan, Feb, Mar, Aug, Sep</param>
    /// <param name="year">Year must be 2000 or later.</param>
    public CycleMonthYearConverter(FmsMonth fmsMonth, int year)
    {
        if (year < 2000)
        {
            return;
        }
        
        FmsMonth = fmsMonth;
        Year = year;
        
        Cycle = CalculateCycle(FmsMonth, Year);
    }

    public CycleMonthYearConverter(string month, string year)
    {
        // Unlike the other overloads with a year check, this one puts no lower bound on the parsed
        // year.
        if (!Enum.TryParse(month, out FmsMonth fmsMonth) || !int.TryParse(year, out var parsedYear))
        {
            return;
        }
        
        FmsMonth = fmsMonth;
        Year = parsedYear;
        Cycle = CalculateCycle(FmsMonth, Year);
    }

    public CycleMonthYearConverter(string month, int year)
    {
        if (!Enum.TryParse(month, out FmsMonth fmsMonth) || year < 2000)
        {
            return;
        }
        
        FmsMonth = fmsMonth;
        Year = year;
        Cycle = CalculateCycle(FmsMonth, Year);
    }

    private static int CalculateCycle(FmsMonth fmsMonth, int year)
    {
        // For example, Mar 2015 gives (5*4)+207 = 227 and Aug 2015 gives (5*2)+87 = 97; a month
        // outside these five cases gives 0.
        return fmsMonth switch
        {
            FmsMonth.Jan => ((year - 2010) * 4) + ReserveCycleThreshold,
            FmsMonth.Feb => ((year - 2010) * 2) + 86,
            FmsMonth.Mar => ((year - 2010) * 4) + 207,
            FmsMonth.Aug => ((year - 2010) * 2) + 87,
            FmsMonth.Sep => ((year - 2010) * 4) + 208,
            _ => 0
        };
    }

    private static Tuple<FmsMonth, int> CalculateMonthYear(int cycle)
    {
        FmsMonth month;
        int year;
        
        if (cycle < ReserveCycleThreshold)
        {
            
            // For example, cycle 96 is even, so it is February, and (96-86)/2+2010 = 2015.
            if (cycle % 2 == 0)
            {
                month = FmsMonth.Feb;
                year = ((cycle - 86) / 2) + 2010;
            }
            else
            {
                month = FmsMonth.Aug;
                year = ((cycle - 87) / 2) + 2010;
            }
        }
        else
        {
            // For example, cycle 227 gives 227 % 4 = 3, which falls to the default, March, and
            // (227-207)/4+2010 = 2015.
            switch (cycle % 4)
            {
                case 0:
                    month = FmsMonth.Sep;
                    year = ((cycle - 208) / 4) + 2010;
                    break;
                case 2:
                    month = FmsMonth.Jan;
                    year = ((cycle - ReserveCycleThreshold) / 4) + 2010;
                    break;
                default:
                    month = FmsMonth.Mar;
                    year = ((cycle - 207) / 4) + 2010;
                    break;
            }
        }

        return new Tuple<FmsMonth, int>(month, year);
    }
}
