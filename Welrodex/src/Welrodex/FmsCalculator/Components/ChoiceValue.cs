/*
 * Pairs a display string with a number; it prints as the string, and equality and hashing use both
 * the string and the number.
 */
namespace Welrodex.FmsCalculator.Components;

public class ChoiceValue(string choice, double value)
{
    public string Choice { get; } = choice;
    public double Value { get; } = value;

    public override string ToString()
    {
        return Choice;
    }

    public override bool Equals(object? obj)
    {
        // The exact runtime type is compared, so an instance of a subclass never equals a base
        // instance.
        if (obj is not null && obj.GetType() != typeof(ChoiceValue))
        {
            return false;
        }

        if (obj is ChoiceValue other && other.Choice.Equals(Choice))
        {
            return other.Value.Equals(Value);
        }

        return false;
    }

    public override int GetHashCode()
    {
        string hash = $"{Choice}:::{Value}";
        return hash.GetHashCode();
    }
}
