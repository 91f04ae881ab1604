/*
 * Reports whether the app is running on Android or iOS by reading the current MAUI device info on
 * each access, while AndroidApi and DebugBuild return fixed values.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Devices;

namespace Welrodex.Constants;

public static class BuildConditions
{
    static IDeviceInfo DeviceInfo => Microsoft.Maui.Devices.DeviceInfo.Current;

    public static bool AndroidBuild => DeviceInfo.Platform == DevicePlatform.Android;

    public static bool IosBuild => DeviceInfo.Platform == DevicePlatform.iOS;

    public static int AndroidApi => 0;

    public static bool DebugBuild => false;
}
