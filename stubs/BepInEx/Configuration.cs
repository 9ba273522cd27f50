// Stand-in for BepInEx.Configuration: a plain "[Section]" / "Key = Value" file. Values found in the file
// are taken when their setting is bound; each bound or changed setting writes the file again, and a changed
// value is told through SettingChanged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string m_path;
        private readonly Dictionary<(string, string), string> m_fileValues = new Dictionary<(string, string), string>();
        private readonly List<ConfigEntryBase> m_entries = new List<ConfigEntryBase>();

        public event EventHandler SettingChanged;

        public ConfigFile(string configPath)
        {
            m_path = configPath;
            if (!File.Exists(m_path)) { return; }
            string section = "";
            foreach (string line in File.ReadAllLines(m_path).Select(l => l.Trim()))
            {
                if (line.StartsWith("[") && line.EndsWith("]")) { section = line.Substring(1, line.Length - 2); }
                else if (!line.StartsWith("#") && line.Contains('='))
                {
                    int eq = line.IndexOf('=');
                    m_fileValues[(section, line.Substring(0, eq).Trim())] = line.Substring(eq + 1).Trim();
                }
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription = null)
        {
            ConfigEntry<T> entry = m_entries.OfType<ConfigEntry<T>>().FirstOrDefault(e => e.Section == section && e.Key == key);
            if (entry != null) { return entry; }
            entry = new ConfigEntry<T>(this, section, key, configDescription ?? new ConfigDescription(""));
            entry.SetValue(defaultValue);
            if (m_fileValues.TryGetValue((section, key), out string text))
            {
                entry.SetValue((T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture));
            }
            m_entries.Add(entry);
            Save();
            return entry;
        }

        internal void OnSettingChanged()
        {
            Save();
            // Raised with EventArgs.Empty in this stub, whereas BepInEx raises it with
            // SettingChangedEventArgs that names the changed entry.
            SettingChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (IGrouping<string, ConfigEntryBase> section in m_entries.GroupBy(e => e.Section))
            {
                sb.Append('[').Append(section.Key).Append("]\n\n");
                foreach (ConfigEntryBase e in section)
                {
                    // Each entry gets only its description and its value here, whereas BepInEx
                    // also writes a file header and, for each setting, lines for its type, default
                    // value and acceptable range.
                    sb.Append("## ").Append(e.Description.Description).Append('\n');
                    sb.Append(e.Key).Append(" = ").Append(Convert.ToString(e.BoxedValue, CultureInfo.InvariantCulture)).Append("\n\n");
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            File.WriteAllText(m_path, sb.ToString());
        }
    }

    public abstract class ConfigEntryBase
    {
        public string Section { get; protected set; }
        public string Key { get; protected set; }
        public ConfigDescription Description { get; protected set; }
        public abstract object BoxedValue { get; }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        private readonly ConfigFile m_file;
        private T m_value;

        internal ConfigEntry(ConfigFile file, string section, string key, ConfigDescription description)
        {
            m_file = file;
            Section = section;
            Key = key;
            Description = description;
        }

        public override object BoxedValue => m_value;

        public T Value
        {
            get => m_value;
            set
            {
                T old = m_value;
                SetValue(value);
                if (!EqualityComparer<T>.Default.Equals(old, m_value)) { m_file.OnSettingChanged(); }
            }
        }

        internal void SetValue(T value)
        {
            m_value = Description.AcceptableValues == null ? value : (T)Description.AcceptableValues.Clamp(value);
        }
    }

    public class ConfigDescription
    {
        public string Description { get; }
        public AcceptableValueBase AcceptableValues { get; }

        public ConfigDescription(string description, AcceptableValueBase acceptableValues = null)
        {
            Description = description;
            AcceptableValues = acceptableValues;
        }
    }

    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
    }

    public class AcceptableValueRange<T> : AcceptableValueBase where T : IComparable
    {
        public T MinValue { get; }
        public T MaxValue { get; }

        public AcceptableValueRange(T minValue, T maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public override object Clamp(object value)
        {
            if (MinValue.CompareTo(value) > 0) { return MinValue; }
            if (MaxValue.CompareTo(value) < 0) { return MaxValue; }
            return value;
        }
    }
}
