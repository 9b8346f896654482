// Stand-in for the Unity engine: PlayerPrefs kept in prefs.txt (key=value lines) in $LETTERS_PREFS_DIR (default ./prefs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;

        private static string FilePath =>
            Path.Combine(Environment.GetEnvironmentVariable("LETTERS_PREFS_DIR") ?? "prefs", "prefs.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    Reload();
                }
                return _values;
            }
        }

        internal static void Reload()
        {
            _values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        _values[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
                    }
                }
            }
        }

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (var pair in Values)
            {
                text.Append(pair.Key).Append('=').Append(pair.Value.Replace("\n", "\\n")).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, text.ToString());
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // The file is written on every set here; Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) ? v : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
    }
}
