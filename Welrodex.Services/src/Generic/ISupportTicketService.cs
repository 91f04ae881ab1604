/*
 * Declares a parameterless asynchronous call that creates a support ticket.
 */
using System.Threading.Tasks;

namespace Welrodex.Services.Generic
{
    public interface ISupportTicketService
    {
        Task CreateTicket();
    }
}
