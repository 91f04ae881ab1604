/*
 * Defines an empty view model for the command coin list page that takes no dependencies.
 */
using Welrodex.Models.ContentDatabase;
using Welrodex.Navigation;
using Microsoft.Extensions.Logging;
using Welrodex.Validation;

namespace Welrodex.ViewModels.CommandCoin;

public class CommandCoinListViewPageViewModel : ViewModelBase
{
    #region Constructors

    public CommandCoinListViewPageViewModel()
    {
    }

    #endregion
}
