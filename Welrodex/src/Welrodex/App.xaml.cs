/*
 * Sets up the application: it confirms the platform's services exist, applies the saved theme,
 * then picks the first page when a window is created. The path check runs first. If it fails,
 * disclaimer acceptance and both readiness flags are cleared and the disclaimer page is shown. If
 * the app is not installed or the disclaimer is unaccepted, the readiness flags are cleared and
 * the disclaimer is shown. Otherwise both flags are set and the flyout shell opens. Every window
 * forwards Deactivated and Activated to the static AppBackgrounded and AppForegrounded events.
 */
using System.Runtime.ExceptionServices;
using Welrodex.Pages;
using Welrodex.Pages.Flyout;
using Welrodex.Settings;
using Welrodex.ViewModels.Flyout;
using Microsoft.Extensions.DependencyInjection;
using Welrodex.TeldeNor.Settings;

namespace Welrodex;

public partial class App : Application
{
    #region StaticMembers

    private static IServiceProvider? _serviceProvider;

    /// <summary>
    /// The provider is cached on first successful access. Because ??= stores only a non-null value,
    /// a call made before the platform services exist throws, and a later call tries again.
    /// </summary>
    public static IServiceProvider ServiceProvider => _serviceProvider ??=
        IPlatformApplication.Current?.Services ??
        throw new InvalidOperationException("ServiceProvider is not initialized.");

    #endregion StaticMembers

    #region Constructors

    public App()
    {
        InitializeComponent();
        
        // Startup stops with an exception before the theme is read if the platform services are
        // absent.
        EnsureServiceProviderInitialization();

        // The theme chosen on the preferences page ("System" or none: the device's)
        UserAppTheme = Enum.TryParse<AppTheme>(UserSettings.Theme, out var theme) ? theme : AppTheme.Unspecified;

        AppDomain.CurrentDomain.FirstChanceException += delegate (object? _, FirstChanceExceptionEventArgs eventArgs)
        {
        };
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Sends a signal to when the application should enter low power mode.
    /// </summary>
    public static event EventHandler? AppBackgrounded;

    /// <summary>
    /// Sends a signal to when the application should exit low power mode.
    /// </summary>
    public static event EventHandler? AppForegrounded;

    #endregion Events
    
    /// <summary>
    /// Assign the root element of the application.
    /// </summary>
    protected override Window CreateWindow(IActivationState activationState)
    {
        // This check comes before the install and disclaimer check, so a failed check clears an
        // earlier acceptance and the disclaimer must be accepted again.
        if (!ServiceProvider.GetRequiredService<FlyoutPageBaseViewModel>().VerifyPaths())
        {
            UserSettings.DisclaimerIsAccepted = false;
            TeldeNorSettings.StructureReady = false;
            TeldeNorSettings.DataReady = false;
            
            var resetWindow = new Window(new NavigationPage(new DisclaimerPage()));
            resetWindow.Deactivated += (sender, args) => HandleAppBackgrounded();
            resetWindow.Activated += (sender, args) => HandleAppForegrounded();
            return resetWindow;
        }

        if (!UserSettings.AppIsInstalled || !UserSettings.DisclaimerIsAccepted)
        {
            TeldeNorSettings.StructureReady = false;
            TeldeNorSettings.DataReady = false;

            var disclaimerWindow = new Window(new NavigationPage(new DisclaimerPage()));
            disclaimerWindow.Deactivated += (sender, args) => HandleAppBackgrounded();
            disclaimerWindow.Activated += (sender, args) => HandleAppForegrounded();
            return disclaimerWindow;
        }

        // The readiness flags become true only on this path.
        TeldeNorSettings.StructureReady = true;
        TeldeNorSettings.DataReady = true;

        var flyoutWindow = new Window(new FlyoutPageBase());
        flyoutWindow.Deactivated += (sender, args) => HandleAppBackgrounded();
        flyoutWindow.Activated += (sender, args) => HandleAppForegrounded();
        return flyoutWindow;
    }

    private static void EnsureServiceProviderInitialization()
    {
        if (IPlatformApplication.Current?.Services == null)
            throw new InvalidOperationException("ServiceProvider is not ready.");
    }

    /// <summary>
    /// With no subscribers, the null-conditional invoke does nothing.
    /// </summary>
    private void HandleAppBackgrounded() => AppBackgrounded?.Invoke(this, EventArgs.Empty);
    private void HandleAppForegrounded() => AppForegrounded?.Invoke(this, EventArgs.Empty);
}
