/*
 * Lists occupation kinds; FederalOccupation is an alias equal to FedOcc (1).
 */
namespace Welrodex.Models.Enums.TeldeNor;

public enum OccupationType
{
    CivEquiv = 0,
    FedOcc = 1,
    Msc = 2,
    FederalOccupation = FedOcc
}
