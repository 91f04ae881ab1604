/*
 * Backs a theme picker: appearing loads the stored theme, and each selection change is saved and
 * applied to the running app.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Settings;

namespace Welrodex.ViewModels;

public sealed partial class PreferencesPageViewModel : ViewModelBase
{
    [ObservableProperty]
    private List<string> _availableThemes = Theme.Themes;

    [ObservableProperty]
    private string _selectedTheme = "System";

    [RelayCommand]
    private void Appearing()
    {
        SetCurrentTheme();
    }

    private void SetCurrentTheme()
    {
        // An empty stored value shows as System.
        SelectedTheme = UserSettings.Theme == string.Empty ? "System": UserSettings.Theme;
    }

    partial void OnSelectedThemeChanged(string value)
    {
        UserSettings.Theme = value;
        // System fails to parse as AppTheme, giving Unspecified, which follows the device theme.
        Application.Current.UserAppTheme = Enum.TryParse<AppTheme>(value, out var theme) ? theme : AppTheme.Unspecified;
    }
}
