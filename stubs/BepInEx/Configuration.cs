// Stand-in for BepInEx.Configuration: a config file in the loader's plain format
// ("[Section]", "## description", "Key = value") and its entries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string path;
        private readonly List<ConfigEntryBase> entries = new List<ConfigEntryBase>();

        public ConfigFile(string configPath) => path = configPath;

        public ConfigEntryBase this[string section, string key] =>
            entries.Find(entry => entry.Section == section && entry.Key == key);

        /// <summary>Gives the value in the file, or the default, which is then written.</summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
        {
            var entry = new ConfigEntry<T>(section, key, defaultValue, configDescription);
            if (Read().TryGetValue((section, key), out var text))
                entry.BoxedValue = Parse(text, typeof(T));
            // Binding the same section and key again adds a second entry in this stub, and Save
            // then writes the key twice; BepInEx instead returns the entry already bound.
            entries.Add(entry);
            Save();
            return entry;
        }

        /// <summary>Sets each entry from the file; throws where a value can't be read as its type.</summary>
        public void Reload()
        {
            var values = Read();
            foreach (var entry in entries)
                if (values.TryGetValue((entry.Section, entry.Key), out var text))
                    entry.BoxedValue = Parse(text, entry.SettingType);
        }

        public void Save()
        {
            var lines = new List<string>();
            foreach (var section in entries.GroupBy(entry => entry.Section))
            {
                lines.Add($"[{section.Key}]");
                foreach (var entry in section)
                {
                    lines.Add("");
                    lines.Add("## " + entry.Description.Description);
                    lines.Add($"{entry.Key} = {Format(entry.BoxedValue)}");
                }
                lines.Add("");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
        }

        private Dictionary<(string, string), string> Read()
        {
            var values = new Dictionary<(string, string), string>();
            if (!File.Exists(path))
                return values;
            string section = "";
            foreach (var line in File.ReadAllLines(path).Select(line => line.Trim()))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2);
                else if (line.Length > 0 && !line.StartsWith("#") && line.Contains("="))
                {
                    int split = line.IndexOf('=');
                    values[(section, line.Substring(0, split).Trim())] = line.Substring(split + 1).Trim();
                }
            }
            return values;
        }

        /// <summary>
        /// Convert.ChangeType can't turn text into an enum, so an enum setting read from the file
        /// throws here, while BepInEx's type converter reads enums by name.
        /// </summary>
        private static object Parse(string text, Type type) => Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

        private static string Format(object value) =>
            value is bool flag ? (flag ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public abstract class ConfigEntryBase
    {
        protected ConfigEntryBase(string section, string key, Type settingType, ConfigDescription description)
        {
            Section = section;
            Key = key;
            SettingType = settingType;
            Description = description;
        }

        public string Section { get; }
        public string Key { get; }
        public Type SettingType { get; }
        public ConfigDescription Description { get; }
        public abstract object BoxedValue { get; set; }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        internal ConfigEntry(string section, string key, T defaultValue, ConfigDescription description)
            : base(section, key, typeof(T), description)
        {
            Value = defaultValue;
        }

        public T Value { get; set; }

        public override object BoxedValue
        {
            get => Value;
            // Setting Value here neither clamps to AcceptableValues nor raises a change event,
            // both of which BepInEx's ConfigEntry does.
            set => Value = (T)value;
        }
    }

    public class ConfigDescription
    {
        public ConfigDescription(string description, AcceptableValueBase acceptableValues = null, params object[] tags)
        {
            Description = description;
            AcceptableValues = acceptableValues;
            Tags = tags;
        }

        public string Description { get; }
        public AcceptableValueBase AcceptableValues { get; }
        public object[] Tags { get; }
    }

    public abstract class AcceptableValueBase
    {
    }
}
