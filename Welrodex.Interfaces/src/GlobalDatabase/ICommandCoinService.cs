using Welrodex.Models.GlobalDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.GlobalDatabase
{
    /// <summary>
    /// Interface that provides methods for accessing and manipulating data in the global database for the CommandCoin table.
    /// </summary>
    public interface ICommandCoinService
    {
        /// <summary>
        /// Asynchronously gets a list entries in the CommandCoin table in the global SQLite database.
        /// </summary>
        /// <returns>Returns a list of CommandCoin objects.</returns>
        Task<List<CommandCoin>> GetAsync();

        /// <summary>
        /// Async method that retrieves a CommandCoin from the global database by its ID.
        /// </summary>
        /// <param name="commandCoinId"></param>
        /// <returns></returns>
        Task<CommandCoin> GetByIdAsync(Guid commandCoinId);

        /// <summary>
        /// Async method that retrieves the CommandCoins from the global database by their CoinType.
        /// </summary>
        /// <param name="coinType"></param>
        /// <returns></returns>
        Task<List<CommandCoin>> GetCoinsByCoinTypeAsync(string coinType);

        /// <summary>
        /// Async method that adds or updates an entry in the CommandCoin table in the global SQLite database.
        /// </summary>
        /// <param name="commandCoin"></param>
        /// <returns></returns>
        Task<bool> AddUpdateAsync(CommandCoin commandCoin);

        /// <summary>
        /// Async method that deletes an entry in the CommandCoin table in the global SQLite database.
        /// </summary>
        /// <param name="commandCoin"></param>
        /// <returns></returns>
        Task DeleteAsync(CommandCoin commandCoin);

        /// <summary>
        /// Async method that deletes all CommandCoins in table
        /// </summary>
        /// <returns></returns>
        Task DeleteAllCoinsAsync();

        /// <summary>
        /// Asynchronously deletes entries in the CommandCoin table by coin type.
        /// </summary>
        /// <param name="coinType">The type of coin to be deleted.</param>
        /// <returns></returns>
        Task DeleteCoinByTypeAsync(string coinType);
    }
}
