/*
 * Grades valued 0–3. NotSet and Undefined are aliases for E0, whose value is 0.
 */
namespace Welrodex.FmsCalculator.Enums;

public enum FmsPayGrade
{
    E0,
    E5,
    E6,
    E7,
    NotSet = E0,
    Undefined = E0
}
