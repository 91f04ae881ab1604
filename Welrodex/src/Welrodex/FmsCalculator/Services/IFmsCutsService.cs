/*
 * Reports whether an upgrade is available and supplies the cuts file as a Stream.
 */
using Welrodex.Exceptions;
using Welrodex.FmsCalculator.Enums;
using Welrodex.FmsCalculator.Models;

namespace Welrodex.FmsCalculator.Services;

public interface IFmsCutsService
{
    Task<bool> GetUpgradeAvailability();

    Task<Stream> GetCutsFile();
}
