// Stands in for part of the Unity engine: PlayerPrefs, kept in a JSON file (path from the
// environment variable PLAYERPREFS_FILE, default "playerprefs.json"), loaded at first use and
// saved after every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(p) ? "playerprefs.json" : p;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                try
                {
                    if (File.Exists(FilePath))
                    {
                        Dictionary<string, string> read = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
                        if (read != null) values = read;
                    }
                }
                catch (Exception e)
                {
                    Debug.Error("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
                }
                return values;
            }
        }

        /// <summary>
        /// This is private, so callers can't choose when to write as they can with Unity's public
        /// PlayerPrefs.Save, and each change is written at once, while Unity keeps changes in
        /// memory until Save or quitting.
        /// </summary>
        static void Save()
        {
            try
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            }
            catch (Exception e)
            {
                Debug.Error("PlayerPrefs: cannot write " + FilePath + ": " + e.Message);
            }
        }

        public static string GetString(string key)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : "";
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }
    }
}
