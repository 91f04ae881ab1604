/*
 * Holds one line of system log text in a settable property that is null until assigned.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Welrodex.Validation;

namespace Welrodex.ViewModels.Development;

public class SystemLogItem
{
    public string? LogText { get; set; }
}
