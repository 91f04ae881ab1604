/*
 * Reads named application settings from the main database, falls back to the default database when
 * asked, and memoizes each lookup in two static dictionaries. GetSettingByName and its async twin
 * answer from the cache first. Otherwise they query by case-insensitive name, optionally cascade
 * to GetDefaultSettingByName, and then store the result, including null misses. The typed helpers
 * build on these: they unescape stored strings with Regex.Unescape and turn missing or unparsable
 * values into false, an empty string or a caller default. Only ResetCache expires entries, so it
 * must be called after settings change in either database.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using WELRODEX.Data.Models;
using WELRODEX.Utilities;


namespace WELRODEX.Data.Lib
{
    public static class ApplicationSettingLib
    {
        /// <summary>
        /// Per-name results from the main database, possibly cascaded. Keys are the caller's exact
        /// string, so names that differ only in case get separate entries even though the query
        /// ignores case.
        /// </summary>
        private static Dictionary<string, ApplicationSetting>
            cache = new Dictionary<string, ApplicationSetting>();

        /// <summary>
        /// Per-name results from the default database only, with null stored for names it lacks.
        /// </summary>
        private static Dictionary<string, ApplicationSetting>
            defaultCache = new Dictionary<string, ApplicationSetting>();


        public static void ResetCache()
        {
            cache.Clear();
            defaultCache.Clear();
        }

        public static ApplicationSetting GetSettingByName(string strName, bool cascade = false)
        {
            ApplicationSetting value;
            // A cached null counts as a hit only without cascade. With cascade, a cached miss is
            // queried again so the default database gets a chance.
            if (cache.ContainsKey(strName) && cache.TryGetValue(strName, out value) && (value != null || !cascade))
            {
                return value;
            }
            // The query runs under the main connection's locker, which also guards the cache write
            // below.
            lock (DataAccess.Instance.locker)
            {
                var setting =
                    DataAccess.Instance.Table<ApplicationSetting>().FirstOrDefault(x => x.SettingName.ToLower() == strName.ToLower());

                // The cascaded default is cached under this name too, so a later non-cascading
                // call for the same name returns the default value as well.
                if (setting == null & cascade == true)
                {
                    setting = GetDefaultSettingByName(strName);
                }

                if (cache.Keys.Contains(strName))
                {
                    cache[strName] = setting;
                }
                else
                {
                    cache.Add(strName, setting);
                }
                return setting;
            }
        }

        public static async Task<ApplicationSetting> GetSettingByNameAsync(string strName, bool cascade = false)
        {
            ApplicationSetting value;
            if(cache.ContainsKey(strName) && cache.TryGetValue(strName, out value) && (value != null || !cascade))
            {
                return value;
            }

            // The async connection is awaited without holding any lock; only the cache update
            // below is locked, on the synchronous connection's locker.
            var setting = 
                await DataAccessAsync.Instance.Table<ApplicationSetting>().Where(x => x.SettingName.ToLower() == strName.ToLower()).FirstOrDefaultAsync();

            if (setting == null & cascade == true)
            {
                setting = GetDefaultSettingByName(strName);
            }

            lock (DataAccess.Instance.locker)
            {
                if (cache.Keys.Contains(strName))
                {
                    cache[strName] = setting;
                }
                else
                {
                    cache.Add(strName, setting);
                }
            }

            return setting;
        }

        public static ApplicationSetting GetDefaultSettingByName(string strName)
        {
            ApplicationSetting value;
            // Unlike the main cache, any cached entry, including null, is returned, because the
            // default database has no further fallback.
            if (defaultCache.ContainsKey(strName) && defaultCache.TryGetValue(strName, out value))
            {
                return value;
            }
            lock (DefaultDataAccess.Instance.locker)
            {
                var setting =
                    DefaultDataAccess.Instance.Table<ApplicationSetting>().FirstOrDefault(
                        x => x.SettingName.ToLower() == strName.ToLower());

                if (defaultCache.Keys.Contains(strName))
                {
                    defaultCache[strName] = setting;
                }
                else
                {
                    defaultCache.Add(strName, setting);
                }
                return setting;
            }
        }

        public static List<ApplicationSetting> GetAllSettings()
        {
            lock (DataAccess.Instance.locker)
            {
                // Neither consults nor fills the cache, so every call hits the database.
                return DataAccess.Instance.Table<ApplicationSetting>().Select(i => i).ToList();
            }
        }

        public static bool GetBooleanValueForSettingByName(string strName, bool cascade = false)
        {
            var setting = GetSettingByName(strName, cascade);
            if (setting != null)
            {
                bool result;
                // Missing settings and text other than true or false (case-insensitive) both give
                // false, so a false result cannot tell absence from an explicit value.
                var parsed = bool.TryParse(setting.SettingValue, out result);
                if (parsed)
                {
                    return result;
                }
            }

            return false;
        }

        public static bool GetBooleanValueForDefaultSettingByName(string strName)
        {
            var setting = GetDefaultSettingByName(strName);
            if (setting != null)
            {
                bool result;
                var parsed = bool.TryParse(setting.SettingValue, out result);
                if (parsed)
                {
                    return result;
                }
            }

            return false;
        }

        public static int GetIntValueForSettingByNameWithDefault(string strName, int defaultValue)
        {
            // The setting is read twice, each time through the cache and without cascade. For
            // example, "12" gives 12, while "abc" or empty text gives defaultValue.
            if (string.IsNullOrEmpty(GetStringValueForSettingByName(strName)))
            {
                return defaultValue;
            }
            int result;
            var parsed = int.TryParse(GetStringValueForSettingByName(strName), out result);
            return parsed ? result : defaultValue;
        }

        public static string GetStringValueForSettingByNameWithDefault(string strName, string strDefaultvalue, bool cascade = false)
        {
            var value = GetStringValueForSettingByName(strName, cascade);
            // A stored setting whose value is empty is treated like a missing one.
            return string.IsNullOrEmpty(value) ? strDefaultvalue : value;
        }

        public static async Task<string> GetStringValueForSettingByNameWithDefaultAsync(string strName, string strDefaultvalue, bool cascade = false)
        {
            var value = await GetStringValueForSettingByNameAsync(strName, cascade);
            return string.IsNullOrEmpty(value) ? strDefaultvalue : value;
        }

        public static string GetStringValueForSettingByName(string strName, bool cascade = false)
        {
            var setting = GetSettingByName(strName, cascade);
            // Regex.Unescape turns escape sequences such as backslash-n in the stored text into
            // real characters. A missing setting becomes an empty string, not null.
            return setting != null ? System.Text.RegularExpressions.Regex.Unescape(setting.SettingValue) : string.Empty;
        }

        public static async Task<string> GetStringValueForSettingByNameAsync(string strName, bool cascade = false)
        {
            var setting = await GetSettingByNameAsync(strName, cascade);
            return setting != null ? System.Text.RegularExpressions.Regex.Unescape(setting.SettingValue) : string.Empty;
        }

        public static string GetStringValueForDefaultSettingByNameWithDefault(string strName, string strDefaultvalue)
        {
            var value = GetStringValueForDefaultSettingByName(strName);
            return string.IsNullOrEmpty(value) ? strDefaultvalue : value;
        }

        public static string GetStringValueForDefaultSettingByName(string strName)
        {
            var setting = GetDefaultSettingByName(strName);
            return setting != null ? System.Text.RegularExpressions.Regex.Unescape(setting.SettingValue) : string.Empty;
        }
    }
}
