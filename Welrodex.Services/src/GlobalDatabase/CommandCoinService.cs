/*
 * Reads and writes CommandCoin rows in the global SQLite database, asking the shared access
 * service for its cached async connection on every call rather than holding one itself. Lookups
 * return a list, or null when a single coin is not found. AddUpdateAsync chooses between insert
 * and update by whether a row with the same CoinId already exists. The delete methods remove one
 * coin, every coin of one type, or the whole table.
 */
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Microsoft.Extensions.Logging;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Welrodex.Services.GlobalDatabase
{
    public class CommandCoinService: ICommandCoinService
    {
        private IGlobalDatabaseAccessService _globalDatabaseAccessService;
        private ILogger<CommandCoinService> _logger;

        public CommandCoinService(IGlobalDatabaseAccessService globalDatabaseAccessService, ILogger<CommandCoinService> logger)
        {
            _globalDatabaseAccessService = globalDatabaseAccessService;
            _logger = logger;
        }

        public async Task<List<CommandCoin>> GetAsync() => await (await _globalDatabaseAccessService.GetAsyncConnection()).Table<CommandCoin>().ToListAsync();

        /// <summary>
        /// Returns null when no stored row has the given CoinId.
        /// </summary>
        public async Task<CommandCoin> GetByIdAsync(Guid commandCoinId) => await (await _globalDatabaseAccessService.GetAsyncConnection()).Table<CommandCoin>().FirstOrDefaultAsync(x => x.CoinId == commandCoinId);

        public async Task<List<CommandCoin>> GetCoinsByCoinTypeAsync(string coinType) => await (await _globalDatabaseAccessService.GetAsyncConnection()).Table<CommandCoin>().Where(x => x.CoinType == coinType).ToListAsync();

        public async Task<bool> AddUpdateAsync(CommandCoin commandCoin)
        {
            var connection = await _globalDatabaseAccessService.GetAsyncConnection();

            int i;
            // A coin whose CoinId is not yet stored is inserted; one already stored is overwritten
            // with the fields of the passed object.
            if (await connection.Table<CommandCoin>().FirstOrDefaultAsync(x => x.CoinId == commandCoin.CoinId) == null)
            {
                _logger.LogInformation("Inserting: {recipient}", commandCoin.CoinRecipient);
                i = await connection.InsertAsync(commandCoin);
            }
            else
            {
                _logger.LogInformation("Updating: {recipient}", commandCoin.CoinRecipient);
                i = await connection.UpdateAsync(commandCoin);
            }

            // True when SQLite reports at least one affected row, for example 1 after a successful
            // insert, and false for 0.
            return i > 0;
        }

        public async Task DeleteAsync(CommandCoin commandCoin)
        {
            _logger.LogInformation("Deleting: {commandCoin}", commandCoin);
            await (await _globalDatabaseAccessService.GetAsyncConnection()).DeleteAsync(commandCoin);
        }

        public async Task DeleteCoinByTypeAsync(string coinType)
        {
            // Loads the matching coins first and deletes them one at a time, so each deletion is
            // logged; an unknown type yields an empty list and nothing is deleted.
            var commandCoins = await GetCoinsByCoinTypeAsync(coinType);
            foreach (var commandCoin in commandCoins)
            {
                await DeleteAsync(commandCoin);
            }
        }

        public async Task DeleteAllCoinsAsync()
        {
            // Removes every CommandCoin row in a single call without loading them first.
            await (await _globalDatabaseAccessService.GetAsyncConnection()).DeleteAllAsync<CommandCoin>();
            _logger.LogInformation("Command Coin log cleared");
        }
    }
}
