/*
 * Stand-in for the BepInEx loader (IL2CPP flavour): the plug-in attribute and base class, the
 * config folder, logging, and a config file that really reads and writes `[Section]` /
 * `Key = value` text, saving whenever an entry's Value is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
        public BepInPlugin(string guid, string name, string version) { GUID = guid; Name = name; Version = version; }
    }

    public static class Paths
    {
        public static string ConfigPath { get; set; } = Path.Combine("BepInEx", "config");
    }
}

namespace BepInEx.Unity.IL2CPP
{
    public abstract class BasePlugin
    {
        private static GameObject manager;

        public BepInEx.Logging.ManualLogSource Log { get; }

        protected BasePlugin()
        {
            var attribute = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Log = new BepInEx.Logging.ManualLogSource(attribute?.Name ?? GetType().Name);
        }

        public abstract void Load();

        // The loader puts added components on one manager object of its own.
        public T AddComponent<T>() where T : Component
        {
            if (manager == null)
                manager = new GameObject("BepInEx_Manager");
            return manager.AddComponent<T>();
        }
    }
}

namespace BepInEx.Logging
{
    /// <summary>
    /// Logger has no members in this stub, unlike BepInEx's Logger, which holds the log sources and
    /// listeners.
    /// </summary>
    public static class Logger
    {
    }

    public class ManualLogSource
    {
        public static readonly List<string> Lines = new List<string>();
        public string SourceName { get; }
        public ManualLogSource(string sourceName) { SourceName = sourceName; }

        private void Write(string level, object data)
        {
            string line = $"[{level,-7}:{SourceName}] {data}";
            lock (Lines) Lines.Add(line);
            Console.WriteLine(line);
        }

        public void LogInfo(object data) => Write("Info", data);
        public void LogWarning(object data) => Write("Warning", data);
        public void LogError(object data) => Write("Error", data);
    }
}

namespace BepInEx.Configuration
{
    public class ConfigDescription
    {
        public string Description { get; }
        public ConfigDescription(string description) { Description = description; }
    }

    public abstract class ConfigEntryBase
    {
        public string Section { get; internal set; }
        public string Key { get; internal set; }
        internal abstract string Serialized { get; }
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        private readonly ConfigFile file;
        private T value;

        internal ConfigEntry(ConfigFile file, T value) { this.file = file; this.value = value; }

        public T Value
        {
            get => value;
            // Every set saves the whole file here, even when the value is unchanged. BepInEx
            // returns early on an equal value and saves only when SaveOnConfigSet is on.
            set { this.value = value; file.Save(); }
        }

        internal override string Serialized => value is bool b ? (b ? "true" : "false") : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    public class ConfigFile
    {
        private readonly Dictionary<(string, string), string> stored = new Dictionary<(string, string), string>();
        private readonly List<ConfigEntryBase> entries = new List<ConfigEntryBase>();

        public string ConfigFilePath { get; }

        public ConfigFile(string configPath, bool saveOnInit)
        {
            ConfigFilePath = configPath;
            if (File.Exists(configPath))
            {
                string section = "";
                foreach (string raw in File.ReadAllLines(configPath))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        section = line.Substring(1, line.Length - 2);
                    else if (line.Length > 0 && !line.StartsWith("#") && line.Contains('='))
                    {
                        int i = line.IndexOf('=');
                        stored[(section, line.Substring(0, i).Trim())] = line.Substring(i + 1).Trim();
                    }
                }
            }
            if (saveOnInit)
                Save();
        }

        /// <summary>
        /// The description is ignored here, so no comment lines are written. BepInEx writes the
        /// description, the setting type and the default above each key.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription = null)
        {
            // Here a key already bound with another type gets a second entry. In BepInEx, the cast
            // of the existing entry fails instead.
            var existing = entries.OfType<ConfigEntry<T>>().FirstOrDefault(e => e.Section == section && e.Key == key);
            if (existing != null)
                return existing;
            T value = defaultValue;
            if (stored.TryGetValue((section, key), out string text))
            {
                try { value = (T)Convert.ChangeType(text, typeof(T), System.Globalization.CultureInfo.InvariantCulture); }
                catch (FormatException) { }
            }
            var entry = new ConfigEntry<T>(this, value) { Section = section, Key = key };
            entries.Add(entry);
            Save();
            return entry;
        }

        public void Save()
        {
            foreach (var entry in entries)
                stored[(entry.Section, entry.Key)] = entry.Serialized;
            var lines = new List<string>();
            foreach (var group in stored.GroupBy(kv => kv.Key.Item1).OrderBy(g => g.Key, StringComparer.Ordinal))
            {
                lines.Add($"[{group.Key}]");
                lines.AddRange(group.Select(kv => $"{kv.Key.Item2} = {kv.Value}"));
                lines.Add("");
            }
            string dir = Path.GetDirectoryName(ConfigFilePath);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllLines(ConfigFilePath, lines);
        }
    }
}
