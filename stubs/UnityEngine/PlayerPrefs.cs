// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file under the user's local
// application-data folder (Game/playerprefs.json), so values survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Game", "playerprefs.json");

        // Read from the file on first use.
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                try
                {
                    if (File.Exists(FilePath)) values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
                }
                catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
                {
                    Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
                }
                return values ??= new Dictionary<string, string>();
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            // Written to disk at once here; Unity keeps changes in memory until Save or a normal
            // quit.
            Save();
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            // This also saves straight away, where Unity waits for Save or quit.
            Save();
        }

        public static void Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message);
            }
        }
    }
}
