/*
 * Wraps the Plugin.Settings store behind typed static properties, each pairing a fixed string key
 * with a default. Every getter reads through CrossSettings.Current with that key and returns the
 * default when nothing has been stored; every setter writes the value straight back under the same
 * key, so values persist between launches, and ClearEverything returns all of them to their
 * defaults at once.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace WELRODEX.Settings
{
    /// <summary>
    /// Settings manager class responsible for abstracting access to the app's user settings.
    /// </summary>
    public static class UserSettings
    {
        /// <summary>
        /// Resolved on each access rather than cached, so every property goes to the plugin's
        /// current store.
        /// </summary>
        private static ISettings AppSettings
        {
            get { return CrossSettings.Current; }
        }

        #region Setting Constants

        /// <summary>
        /// This key's text differs from its property's name; the text, not the name, is what
        /// identifies the saved value, so changing any key string leaves values saved under the old
        /// text unread.
        /// </summary>
        private const string LaunchAllWebLinksExternallyKey = "LaunchAllLinksExternally";
        /// <summary>
        /// Defaults are returned only when a key has never been written or was cleared; reading one
        /// does not store it.
        /// </summary>
        private static readonly bool LaunchAllWebLinksExternallyDefault = false;

        // key for setting the guid of the last installation location chosen by the user
        private const string LastInstallLocationKey = "LastInstallLoccation";
        private static readonly string LastInstallLocationDefault = string.Empty;

        // key for seeing if the app has been installed yet
        private const string AppIsInstalledKey = "AppIsInstalled";
        private static readonly bool AppIsInstalledDefault = false;

        // key for seeing if the user has agreed to the disclaimer about the app
        private const string DisclaimerIsAcceptedKey = "DisclaimerIsAccepted";
        private static readonly bool DisclaimerIsAcceptedDefault = false;

        // key that tracks the latest version of the app that was installed 
        private const string LastInstalledVersionKey = "LastInstalledVersion";
        private static readonly string LastInstalledVersionDefault = string.Empty;

        // key that tracks the last role given by the user
        private const string CurrentlySelectedRoleIdKey = "CurrentlySelectedRoleId";
        private static readonly string CurrentlySelectedRoleIdDefault = string.Empty;

        // key that tracks the last played ocat slide
        private const string LastPlayedOCATSlideIdKey = "LastPlayedOCATSlideId";
        private static readonly string LastPlayedOCATSlideIdDefault = string.Empty;

        // key that tracks the last played ocat slide timestamp
        private const string LastPlayedOCATSlideTimestampKey = "LastPlayedOCATSlideTimestamp";
        private static readonly string LastPlayedOCATSlideTimestampDefault = string.Empty;

        // keys used to track device launches
        private const string LastBootedAppConfigurationKey = "LastBootedAppConfiguration";
        private static readonly string LastBootedAppConfigurationDefault = string.Empty;
        private const string UseExternalStorageForConfigurationsKey = "UseExternalStorageForConfigurations";
        private static readonly bool UseExternalStorageForConfigurationsDefault = false;
        private const string TutorialViewedOnceKey = "TutorialViewedOnce";
        private static readonly bool TutorialViewedOnceDefault = false;

        #endregion

        /// <summary>
        /// Settings property that determines whether or not the app has been completely viewed once by the user.
        /// </summary>
        public static bool TutorialViewedOnce
        {
            get
            {
                // False until something sets it, so a fresh install or a cleared store reports the
                // tutorial as not yet viewed.
                return AppSettings.GetValueOrDefault(TutorialViewedOnceKey, TutorialViewedOnceDefault);
            }
            set
            {
                // AddOrUpdateValue writes under the same key at once, replacing any earlier value.
                AppSettings.AddOrUpdateValue(TutorialViewedOnceKey, value);
            }
        }

        /// <summary>
        /// Settings property that determines whether or not configurations are stored on the external drive of the device.
        /// </summary>
        public static bool UseExternalStorageForConfigurations
        {
            get
            {
                // Reads false until a caller explicitly stores true.
                return AppSettings.GetValueOrDefault(UseExternalStorageForConfigurationsKey, UseExternalStorageForConfigurationsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UseExternalStorageForConfigurationsKey, value);
            }
        }

        /// <summary>
        /// Settings property that manages the Id of the last app configuration downloaded and opened by the user.
        /// </summary>
        public static string LastBootedAppConfigurationId
        {
            get
            {
                var returnValue = AppSettings.GetValueOrDefault(LastBootedAppConfigurationKey, LastBootedAppConfigurationDefault);
                // A stored empty string is treated like a missing one, so callers get Guid.Empty's
                // text instead of an empty string when nothing usable is stored.
                if (!string.IsNullOrEmpty(returnValue))
                {
                    return returnValue;
                }

                return Guid.Empty.ToString();
            }
            set
            {
                // Storing an empty string does not clear the setting in effect, since the getter
                // then reads back Guid.Empty's text.
                AppSettings.AddOrUpdateValue(LastBootedAppConfigurationKey, value);
            }
        }

        /// <summary>
        /// Settings property that manages the Id of last played OCAT slide.
        /// </summary>
        public static string LastPlayedOCATSlideId
        {
            get
            {
                // The slide id and its timestamp are separate keys, each written on its own, so
                // one can be updated without the other.
                return AppSettings.GetValueOrDefault(LastPlayedOCATSlideIdKey, LastPlayedOCATSlideIdDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(LastPlayedOCATSlideIdKey, value);
            }
        }

        /// <summary>
        /// Settings property that manages the timestamp of last played OCAT slide.
        /// </summary>
        public static string LastPlayedOCATSlideTimestamp
        {
            get
            {
                // Kept as a string rather than a number, so whatever text format the caller writes
                // comes back unchanged; empty means none was recorded.
                return AppSettings.GetValueOrDefault(LastPlayedOCATSlideTimestampKey, LastPlayedOCATSlideTimestampDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(LastPlayedOCATSlideTimestampKey, value);
            }
        }

        /// <summary>
        /// Settings property that determines whether or not all links should be open in 
        /// the device's native web browser (or if they should open within the app, when possible).
        /// </summary>
        public static bool LaunchAllWebLinksExternally
        {
            get
            {
                return AppSettings.GetValueOrDefault(LaunchAllWebLinksExternallyKey, LaunchAllWebLinksExternallyDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(LaunchAllWebLinksExternallyKey, value);
            }
        }

        /// <summary>
        /// Settings property that tracks the last location the user has defined where 
        /// they want to download/install chosen configurations the next time.
        /// </summary>
        public static string LastInstallLocation
        {
            get
            {
                // Reads empty until a location has been saved.
                return AppSettings.GetValueOrDefault(LastInstallLocationKey, LastInstallLocationDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(LastInstallLocationKey, value);
            }
        }

        /// <summary>
        /// Settings property that determines whether or not the app has already 
        /// been installed/unzipped successfully.
        /// </summary>
        public static bool AppIsInstalled
        {
            get
            {
                // Reads false after ClearEverything as well as on a fresh install, so clearing
                // settings also makes the app count as not installed.
                return AppSettings.GetValueOrDefault(AppIsInstalledKey, AppIsInstalledDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(AppIsInstalledKey, value);
            }
        }

        /// <summary>
        /// Settings property that determines whether or not the user has accepted the 
        /// app's content disclaimer.
        /// </summary>
        public static bool DisclaimerIsAccepted
        {
            get
            {
                // Likewise returns to false after ClearEverything, so a cleared store reports the
                // disclaimer as not accepted.
                return AppSettings.GetValueOrDefault(DisclaimerIsAcceptedKey, DisclaimerIsAcceptedDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(DisclaimerIsAcceptedKey, value);
            }
        }

        /// <summary>
        /// Settings property that tracks the WELRODEX version of the last installed/unzipped app content.
        /// </summary>
        public static string LastInstalledVersion
        {
            get
            {
                // Stored as plain text, so any comparison with another version is left to the
                // caller; empty means no version was recorded.
                return AppSettings.GetValueOrDefault(LastInstalledVersionKey, LastInstalledVersionDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(LastInstalledVersionKey, value);
            }
        }

        /// <summary>
        /// Settings property that tracks the last role selected by the user.
        /// </summary>
        public static string CurrentlySelectedRoleId
        {
            get
            {
                // Empty until a role is chosen; the setter stores whatever id text it receives
                // without checking it.
                return AppSettings.GetValueOrDefault(CurrentlySelectedRoleIdKey, CurrentlySelectedRoleIdDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(CurrentlySelectedRoleIdKey, value);
            }
        }

        /// <summary>
        /// Clears the Settings.
        /// </summary>
        public static void ClearEverything()
        {
            // Removes the stored values, after which every getter here returns its default.
            AppSettings.Clear();
        }
    }
}
