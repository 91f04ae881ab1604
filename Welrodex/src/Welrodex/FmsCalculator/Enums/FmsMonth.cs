/*
 * Five months, valued 0–4 by declaration order, so Aug is 3.
 */
namespace Welrodex.FmsCalculator.Enums;

public enum FmsMonth
{
    Jan,
    Feb,
    Mar,
    Aug,
    Sep
}
