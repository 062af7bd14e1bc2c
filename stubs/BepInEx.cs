// Stand-in for the BepInEx mod loader's API (not served): only the members that src/ calls.
// The config file is really read and written, and log lines are really printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BepInEx.Configuration;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }

        /// <summary>
        /// Name and Version are dropped in this stub, while BepInEx keeps both on the attribute.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version) { this.GUID = GUID; }
    }

    /// <summary>The game's process that the plug-in is for; this stand-in loads it in any.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInProcess : Attribute
    {
        public BepInProcess(string ProcessName) { }
    }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        /// <summary>The plug-in's own file, BepInEx/config/GUID.cfg under the working folder.</summary>
        protected ConfigFile Config { get; }

        protected BaseUnityPlugin()
        {
            var info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Config = new ConfigFile(Path.Combine("BepInEx", "config", info.GUID + ".cfg"));
        }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigEntry<T>
    {
        /// <summary>
        /// Setting Value here only changes the property, without writing the file or raising a
        /// change event, unlike BepInEx, whose entries save the file on set by default.
        /// </summary>
        public T Value { get; set; }
    }

    public class ConfigFile
    {
        private readonly string path;
        // Values read from the file, by "section/key".
        private readonly Dictionary<string, string> fileValues = new Dictionary<string, string>();
        private readonly List<(string Section, string Key, string Description, Func<string> Text)> bound =
            new List<(string, string, string, Func<string>)>();

        public ConfigFile(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2);
                else if (!line.StartsWith("#") && line.Contains("="))
                {
                    int eq = line.IndexOf('=');
                    fileValues[section + "/" + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            T value = fileValues.TryGetValue(section + "/" + key, out string text)
                ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture)
                : defaultValue;
            var entry = new ConfigEntry<T> { Value = value };
            bound.Add((section, key, description, () => Convert.ToString(entry.Value, CultureInfo.InvariantCulture)));
            Save();
            return entry;
        }

        private void Save()
        {
            var lines = new List<string>();
            foreach (var group in bound.GroupBy(b => b.Section))
            {
                lines.Add("[" + group.Key + "]");
                foreach (var b in group)
                {
                    lines.Add("");
                    lines.Add("## " + b.Description);
                    lines.Add(b.Key + " = " + b.Text());
                }
                lines.Add("");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
        }
    }
}

namespace BepInEx.Logging
{
    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new ManualLogSource(sourceName);
    }

    public class ManualLogSource
    {
        public string SourceName { get; }

        public ManualLogSource(string sourceName) { SourceName = sourceName; }

        public void LogInfo(object data) => Console.WriteLine($"[Info: {SourceName}] {data}");
    }
}
