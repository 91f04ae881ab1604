/*
 * Shows the injected AppConfiguration on a page that binds to itself, with its title taken from an
 * optional navigation parameter.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Welrodex.Models.GlobalDatabase;
using Microsoft.Extensions.Logging;

namespace Welrodex.Pages.Development;

public partial class EmcmsInfoPage : ContentPage
{
    public AppConfiguration AppConfiguration { get; }
    public EmcmsInfoPage(AppConfiguration appConfiguration, Models.Navigation.NavigationParameter? parameters = null)
    {
        this.AppConfiguration = appConfiguration;

        InitializeComponent();

        this.BindingContext = this; // allow binding

        // The default title applies when parameters or its ContentPageTitle is null.
        this.Title = parameters?.ContentPageTitle ?? "EMCMS Information";
    }
}
