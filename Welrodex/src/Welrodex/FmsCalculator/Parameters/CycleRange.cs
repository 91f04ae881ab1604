/*
 * Describes an inclusive cycle interval in which a negative bound means no limit on that side.
 */
namespace Welrodex.FmsCalculator.Parameters {
public class CycleRange {
    public int Min { get; init; } = -1;
    public int Max { get; init; } = -1;

    public bool IsMatch(int cycle) {

        bool match = true;

        // For example, Min 3 with Max -1 rejects cycle 2 and accepts cycle 5.
        if (Min >= 0 && cycle < Min) {
            match = false;
        }
        if (Max >= 0 && cycle > Max) {
            match = false;
        }

        return match;
    }
    
    public override string ToString() { return $"{(Min > -1 ? $"[{Min}" : $"(-∞")},{(Max > -1 ? $"{Max}]" : "∞)")}"; }
}
}
