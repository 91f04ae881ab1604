
/*
 * A single async call that loads the default parameters.
 */
namespace Welrodex.FmsCalculator.Services;

public interface IFmsBootService
{
    Task LoadDefaultParameters();
}
