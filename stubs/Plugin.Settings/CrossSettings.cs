// Stand-in for Xam.Plugins.Settings (not served here): settings kept in Settings.xml under WELRODEX_DATA (or LocalApplicationData/WELRODEX).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly Lazy<ISettings> current = new Lazy<ISettings>(() => new FileSettings());

        public static ISettings Current => current.Value;
    }

    /// <summary>
    /// Values live in an XML file that is read again on every get and set, rather than in Android's
    /// shared preferences as the real plugin keeps them.
    /// </summary>
    class FileSettings : ISettings
    {
        readonly object gate = new object();

        static string FilePath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("WELRODEX_DATA");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WELRODEX");
                return Path.Combine(dir, "Settings.xml");
            }
        }

        XElement Load() => File.Exists(FilePath) ? XElement.Load(FilePath) : new XElement("settings");

        string Get(string key)
        {
            lock (gate)
                return Load().Elements("setting").FirstOrDefault(e => (string)e.Attribute("key") == key)?.Value;
        }

        bool Set(string key, string value)
        {
            lock (gate)
            {
                var root = Load();
                var element = root.Elements("setting").FirstOrDefault(e => (string)e.Attribute("key") == key);
                if (element != null && element.Value == value)
                    return false;
                if (element == null)
                    root.Add(element = new XElement("setting", new XAttribute("key", key)));
                element.Value = value ?? string.Empty;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                root.Save(FilePath);
                return true;
            }
        }

        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(Get(key), out value) ? value : defaultValue;
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key) ?? defaultValue;

        public bool AddOrUpdateValue(string key, bool value) => Set(key, value.ToString());

        public bool AddOrUpdateValue(string key, string value) => Set(key, value);

        public void Clear()
        {
            lock (gate)
                if (File.Exists(FilePath))
                    File.Delete(FilePath);
        }
    }
}
