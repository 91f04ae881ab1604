/*
 * Declares one asynchronous operation that processes a data file, returning nothing.
 */
namespace Welrodex.TeldeNor.Services;

public interface IRelatedSiteService
{
    Task ProcessDataFile();
}
