/*
 * Underlined label that acts as a link. A tap wraps the bound command string in a data-model
 * Command and runs its OnClick.
 */
using System;
using Xamarin.Forms;

using WELRODEX.Data.Models;
namespace WELRODEX.Forms.Components
{
    public class CommandLabel : Label
    {
        public CommandLabel()
        {
            TextDecorations = TextDecorations.Underline;
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Xamarin.Forms.Command(async () =>
                {
                    var _lcCommand = new WELRODEX.Data.Models.Command();
                    _lcCommand.CommandAction = Command;
                    // This uses the label's own navigation when there is one and otherwise the
                    // main page's stack. The PushAsync of whichever stack is chosen is what
                    // OnClick receives for showing pages.
                    INavigation _lcNav = Navigation ?? App.Instance.MainPage.Navigation;
                    await _lcCommand.OnClick(_lcNav.PushAsync);
                })
            });
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            propertyName: "Command",
            returnType: typeof(string),
            declaringType: typeof(CommandLabel),
            defaultValue: string.Empty);

        public string Command
        {
            get { return (string)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

    }
}
