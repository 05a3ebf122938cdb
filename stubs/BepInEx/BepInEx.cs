// A plain stand-in for the mod loader BepInEx, with only what the plugin uses: the game and BepInEx can't run here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace BepInEx
{
    public sealed class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version) { GUID = guid; }

        public string GUID { get; private set; }
    }

    public static class Paths
    {
        /// <summary>
        /// This path is relative to the working directory, unlike BepInEx, where it lies under the
        /// game folder.
        /// </summary>
        public static string ConfigPath { get { return Path.Combine("BepInEx", "config"); } }
    }

    public abstract class BaseUnityPlugin
    {
        protected BaseUnityPlugin()
        {
            BepInPlugin info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, info.GUID + ".cfg"));
            Logger = new ManualLogSource();
        }

        public ConfigFile Config { get; private set; }

        protected ManualLogSource Logger { get; private set; }
    }

    public sealed class ManualLogSource
    {
        public void LogWarning(object data) { Console.WriteLine("[Warning] " + data); }
    }

    public sealed class ConfigEntry<T>
    {
        public T Value { get; set; }
    }

    public sealed class ConfigFile
    {
        // Values by "section" + '\n' + "key", as the file last read holds them.
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public ConfigFile(string path) { ConfigFilePath = path; Reload(); }

        public string ConfigFilePath { get; private set; }

        public void Reload()
        {
            values.Clear();
            if (!File.Exists(ConfigFilePath)) return;
            string section = "";
            foreach (string raw in File.ReadAllLines(ConfigFilePath))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2).Trim();
                else if (equals > 0 && !line.StartsWith("#")) values[section + "\n" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
        }

        /// <summary>
        /// Each call gives a new entry and never writes the file, unlike BepInEx, which reuses a
        /// bound key's entry and saves defaults.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue)
        {
            string text;
            T value = values.TryGetValue(section + "\n" + key, out text) ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
            return new ConfigEntry<T> { Value = value };
        }
    }
}
