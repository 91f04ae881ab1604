/*
 * Shows the details form for one command coin and keeps its validation state current. The
 * constructor gets the view model from the app's service container, seeds its validation model
 * from the coin, then binds the page and adds a Delete toolbar item. Each date, text or picker
 * change re-runs the view model's form validation.
 */
using Welrodex.Helpers;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Navigation;
using Welrodex.ViewModels.CommandCoin;

namespace Welrodex.Pages.CommandCoin;

public partial class CommandCoinDetailsPage : ContentPage
{
  private readonly CommandCoinDetailsPageViewModel _viewModel;
  
  public CommandCoinDetailsPage(Models.GlobalDatabase.CommandCoin commandCoin, NavigationParameter? parameters = null)
  {
    // The view model comes from the service container rather than being created here.
    _viewModel = App.ServiceProvider.GetRequiredService<CommandCoinDetailsPageViewModel>();
    _viewModel.CommandCoin = commandCoin;
    
    // Initialize ValidationModel with the commandCoin data so initial state is correct
    _viewModel.ValidationModel = commandCoin != null 
      ? new Validation.CommandCoinValidationModel
      {
        CoinType = commandCoin.CoinType ?? _viewModel.CoinTypes[0],
        Justification = commandCoin.CoinJustification ?? string.Empty,
        Date = commandCoin.CoinDate ?? DateTime.Now.ToString("MM/dd/yyyy"),
        Recipient = commandCoin.CoinRecipient ?? string.Empty,
        Occasion = commandCoin.CoinOccasion ?? string.Empty
      } 
      : new Validation.CommandCoinValidationModel();
    
    this.InitializeComponent();
    
    // This must be set before AddToolbarItems runs, because that method reads BindingContext and
    // would return without adding anything if it were unset.
    BindingContext = _viewModel;
    
    // Falls back to a fixed title when no parameters or no title are passed.
    Title = parameters?.ContentPageTitle ?? "Command Coin Details";

    AddToolbarItems();
  }
  
    private void AddToolbarItems()
  {
    if (BindingContext is not CommandCoinDetailsPageViewModel viewModel)
    {
      return;
    }
    
    // No Delete item is shown when there is no coin.
    if (viewModel.CommandCoin == null)
    {
      return;
    }
          
    ToolbarItems.Add(new ToolbarItem
    {
      Command = viewModel.DeleteCommandCoinCommand,
      IconImageSource = new FontImageSource()
      {
        Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Colors.White,
        Glyph = "\uF5DD",
        Size = 20,
        FontFamily = "BootstrapIcons"
      },
      Order = ToolbarItemOrder.Primary,
      Priority = 98,
      Text = "Delete",
    });
  }

  private void DatePicker_OnDateSelected(object sender, DateChangedEventArgs eventArgs)
  {
    if (BindingContext is not CommandCoinDetailsPageViewModel viewModel)
    {
      return;
    }
            
    // Every edit handler triggers the same full-form validation.
    viewModel.ValidateCommandCoinFormCommand.Execute(null);
  }

  private void Entry_OnTextChanged(object sender, TextChangedEventArgs eventArgs)
  {
    if (BindingContext is not CommandCoinDetailsPageViewModel viewModel)
    {
      return;
    }
            
    viewModel.ValidateCommandCoinFormCommand.Execute(null);
  }

  private void Picker_OnSelectedIndexChanged(object? sender, EventArgs eventArgs)
  {
    if (BindingContext is not CommandCoinDetailsPageViewModel viewModel)
    {
      return;
    }
            
    viewModel.ValidateCommandCoinFormCommand.Execute(null);
  }
}
