using System;
using System.Threading.Tasks;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
    public static class CommandLib
    {
        /// <summary>
        /// Returns the command with the given commandId
        /// </summary>
        /// <param name="commandId"></param>
        /// <returns></returns>
        public static async Task<Command> GetCommandByIdAsync(Guid commandId)
        {
            return await DataAccessAsync.Instance.Table<Command>().Where(x => x.CommandId == commandId).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns the command with the given commandId
        /// </summary>
        /// <param name="commandId"></param>
        /// <returns></returns>
        public static Command GetCommandById(Guid commandId)
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<Command>().FirstOrDefault(x => x.CommandId == commandId);
            }
        }

    }
}
