/*
 * Email is a stored address that can open the device's mail composer. Compose first closes any
 * open popup pages, so the composer is not left behind them. It then passes the address to the
 * platform's native operations service.
 */
using System;
using System.Linq;
using SQLite;
using WELRODEX.Data.Lib;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using XLabs.Ioc;
using WELRODEX.Abstractions;
using WELRODEX.Dynamic;
using WELRODEX.Forms;

namespace WELRODEX.Data.Models
{
	/// <summary>
	/// The object email.
	/// </summary>
	public class Email
    {
	    /// <summary>
		/// Gets or sets the email identifier.
		/// </summary>
		/// <value>The email identifier.</value>
		[PrimaryKey]
		public Guid EmailId { get; set; }

	    /// <summary>
	    /// Gets or sets the email address.
	    /// </summary>
	    /// <value>The email address.</value>
	    public String EmailAddress { get; set; }

	    /// <summary>
        /// Compose this email.
        /// </summary>
        public async Task Compose()
        {
            // Any error while dismissing popups is swallowed, so the composer still opens even if
            // the popup stack cannot be cleared.
            try
            {
                // Dismiss open Popup pages first...
                if(PopupNavigation.Instance.PopupStack.Any())
                    await WELRODEX.Forms.App.Instance.MainPage.Navigation.PopAllPopupAsync();
            }
            catch (Exception)
            {
                
            }
            // The native service is resolved from the XLabs container on each call.
            var nativeOperations = Resolver.Resolve<INativeOperations>();
            await nativeOperations.ComposeEmail(EmailAddress);
        }
    }
}
