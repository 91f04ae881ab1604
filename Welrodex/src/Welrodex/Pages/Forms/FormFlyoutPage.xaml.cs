/*
 * Builds a flyout whose binding context is a container-resolved FormPageViewModel, with a
 * navigable FormPage for the given form and instance as detail.
 */
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.GlobalDatabase;
using Microsoft.Maui.Controls;
using Microsoft.Extensions.DependencyInjection;
using Welrodex.ViewModels.WebViews;

namespace Welrodex.Pages.Forms;

public partial class FormFlyoutPage
{
    public FormFlyoutPage(Form form, FormInstance formInstance)
    {
        InitializeComponent();

        // GetRequiredService throws if FormPageViewModel is not registered.
        BindingContext = App.ServiceProvider.GetRequiredService<FormPageViewModel>();

        Detail = new NavigationPage(
            new FormPage(form, formInstance)
        );
    }
}
