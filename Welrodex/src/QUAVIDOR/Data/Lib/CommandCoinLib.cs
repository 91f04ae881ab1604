/*
 * Static data access for command coins, where each operation is a single call on a shared database
 * wrapper. A coin with an empty CoinId is inserted under a fresh Guid, and any other CoinId means
 * an update. The synchronous methods serialize on the locker of GlobalDataAccess.Instance, while
 * the async methods go through GlobalDataAccessAsync.Instance. Reads fetch one coin by Guid or all
 * coins of one type. Deletes remove one coin, one type, or the whole table.
 */
using WELRODEX.Data;
using WELRODEX.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QUAVIDOR.Data.Models;

namespace QUAVIDOR.Data.Lib
{
    /// <summary>
    /// The order of CoinTypes fixes the picker's index order, and these strings are the exact
    /// values that the type queries and deletes match.
    /// </summary>
    public class CommandCoinLib
    {

        /// <summary>
        /// CoinTypes field list of 3 strings of types
        /// </summary>
        public static readonly List<string> CoinTypes = new List<string> { "APF", "ORF", "Personal" };

        /// <summary>
        /// AddCoin method that adds or updates the given command coin
        /// </summary>
        /// <returns>Coin Guid given</returns>
        /// <param name="commandCoin">Object instance of type CommandCoin</param>
        public static System.Guid AddCoin(CommandCoin commandCoin)
        {
            // Reassigned after the branch, so an insert returns the generated Guid rather than
            // Guid.Empty.
            Guid newOrCurrent;

            // The check, key assignment and write all run under the shared lock, so other
            // synchronous callers on the same locker cannot interleave with them.
            lock (GlobalDataAccess.Instance.locker)
            {
                if ((newOrCurrent = commandCoin.CoinId).Equals(System.Guid.Empty)) //Generate a new guid because its inserting
                {
                    commandCoin.CoinId = Guid.NewGuid();
                    GlobalDataAccess.Instance.Insert(commandCoin);
                }
                else  //Use the given guid because it exists
                {
                    GlobalDataAccess.Instance.Update(commandCoin);
                }
                newOrCurrent = commandCoin.CoinId;
            }
            return newOrCurrent;
        }
        /// <summary>
        /// AddCoinAsync method that adds or updates the given command coin async
        /// </summary>
        /// <returns>Coin Guid given</returns>
        /// <param name="commandCoin">Object instance of type CommandCoin</param>
        public static async Task<System.Guid> AddCoinAsync(CommandCoin commandCoin)
        {
            if (commandCoin.CoinId.Equals(System.Guid.Empty))
            {
                // The key is written into the caller's object, so that same instance can later be
                // passed to update or delete.
                commandCoin.CoinId = Guid.NewGuid();
                await GlobalDataAccessAsync.Instance.InsertAsync(commandCoin);
            }
            else
            {
                await GlobalDataAccessAsync.Instance.UpdateAsync(commandCoin);
            }
            // Returned whether the coin was inserted or updated. An update keeps the caller's
            // existing Guid.
            return commandCoin.CoinId;
        }

        /// <summary>
        /// UpdateCoin method that updates given command coin
        /// </summary>
        /// <param name="commandCoin">Object instance of type CommandCoin</param>
        public static void UpdateCoin(CommandCoin commandCoin)
        {
            lock (GlobalDataAccess.Instance.locker)
            {
                GlobalDataAccess.Instance.Update(commandCoin);
            }
        }

        /// <summary>
        /// UpdateCoinAsync method that updates given command coin async
        /// </summary>
        /// <param name="commandCoin">Object instance of type CommandCoin</param>
        public static async Task<int> UpdateCoinAsync(CommandCoin commandCoin)
        {
            // Resolves to the number of rows the wrapper reports as updated, which is 0 when no
            // row has this CoinId.
            return await GlobalDataAccessAsync.Instance.UpdateAsync(commandCoin);
        }

        /// <summary>
        /// GetCoinById method linq query to get the command coin from the database
        /// </summary>
        /// <returns>Object of type CommandCoin if found and null if not</returns>
        /// <param name="Id">Guid of CommandCoin that's being queried for</param>
        public static async Task<CommandCoin> GetCoinById(Guid Id)
        {
            // Resolves to null when no row has this Guid, because FirstOrDefaultAsync yields the
            // default value for an empty result.
            return await GlobalDataAccessAsync.Instance.Table<CommandCoin>().Where(x =>
                        x.CoinId.Equals(Id)
                    ).FirstOrDefaultAsync();
        }
        /// <summary>
        /// GetCoinsByCoinTypeAsync method linq query to get all command coins
        ///     by type from the database
        /// </summary>
        /// <returns>List of models of CommandCoin if any found otherwise empty</returns>
        /// <param name="CoinType">Type of CommandCoin being queried for</param>
        public static async Task<List<CommandCoin>> GetCoinsByCoinTypeAsync(string CoinType)
        {
            // The type is bound to the ? placeholder rather than pasted into the SQL. It is
            // compared with =, so only exact matches return, and no match gives an empty list.
            List<CommandCoin> commandCoins = await GlobalDataAccessAsync.Instance.QueryAsync<CommandCoin>(
                "SELECT * FROM CommandCoin WHERE CoinType = ? ", CoinType);

            return commandCoins;
        }

        /// <summary>
        /// DeleteCoinAsync method that deletes given command coin async
        /// </summary>
        /// <param name="commandCoin">Object instance of type CommandCoin</param>
        public static async Task DeleteCoinAsync(CommandCoin commandCoin)
        {
            // SQLite-net deletes by primary key, so only the CoinId of the passed object matters.
            await GlobalDataAccessAsync.Instance.DeleteAsync(commandCoin);
        }
        /// <summary>
        /// DeleteCoinByTypeAsync method given passed from command coins page
        ///     to delete the model instances of that type async
        /// </summary>
        /// <param name="coinType">Type of CommandCoin models to delete</param>
        public static async Task DeleteCoinByTypeAsync(string coinType)
        {
            // A type that no row holds deletes nothing.
            await GlobalDataAccessAsync.Instance.ExecuteAsync("DELETE FROM CommandCoin WHERE CoinType = ?", coinType);
        }

        public static async Task DeleteAllCoinsAsync()
        {
            // There is no WHERE clause, so every command coin row is removed.
            await GlobalDataAccessAsync.Instance.ExecuteAsync("DELETE FROM CommandCoin");
        }
    }
}
