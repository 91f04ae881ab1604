/*
 * Loads an Email row by id and, when its address carries a query string, splits it into address,
 * subject and body.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using SQLite;
using System.Web;

namespace Welrodex.Services.ContentDatabase;

public class EmailService(IContentDatabaseAccessService contentDatabaseAccessService) : IEmailService
{
    private IContentDatabaseAccessService DatabaseService { get; } = contentDatabaseAccessService;

    public async Task<Email?> GetByIdAsync(Guid emailId)
    {
        SQLiteAsyncConnection? db = await DatabaseService.GetAsyncConnection();
        if (db is null) return null;
        Email? result = await db.Table<Email>().FirstOrDefaultAsync(email => email.EmailId == emailId);
        if(result is null || result.EmailAddress is null) return null;

        // For an address like x?subject=Hi&body=Text, the address becomes x and the decoded
        // subject and body parameters are read. A missing parameter sets that field to null,
        // replacing any stored value.
        if (result.EmailAddress != null && result.EmailAddress.Contains('?'))
        {
            // The mailto scheme prefix lets Uri parse the stored text and expose its query part.
            var url = new Uri($"mailto://{result.EmailAddress}");
            var query = HttpUtility.ParseQueryString(url.Query);
            result.EmailAddress = result.EmailAddress.Substring(0, result.EmailAddress.IndexOf('?'));
            result.EmailSubject = query.Get("subject");
            result.EmailBody = query.Get("body");
        }

        return result;
    }
}
