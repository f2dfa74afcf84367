// Stands in for the Unity engine: player preferences, kept in a file beside the program between runs.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, string> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) =>
            prefs.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;

        public static void SetInt(string key, int value) => prefs[key] = value.ToString();

        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value) => prefs[key] = value;

        public static void DeleteAll() => prefs.Clear();

        /// <summary>
        /// Values reach the file only here; Unity also writes them when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
    }
}
