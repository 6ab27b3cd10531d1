// Stand-in for UnityEngine's PlayerPrefs: a key-value store kept in prefs.json in the player's prefs folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        // File format: {"key": {"int": 5}, "other": {"float": 0.5}, "name": {"string": "text"}}.
        static readonly Dictionary<string, object> s_Data = new Dictionary<string, object>();
        static string s_File;

        internal static void Open(string dir)
        {
            s_Data.Clear();
            s_File = dir == null ? null : Path.Combine(dir, "prefs.json");
            if (s_File == null || !File.Exists(s_File)) return;
            using var doc = JsonDocument.Parse(File.ReadAllText(s_File));
            foreach (var p in doc.RootElement.EnumerateObject())
                foreach (var v in p.Value.EnumerateObject())
                    s_Data[p.Name] = v.Name == "int" ? v.Value.GetInt32() : v.Name == "float" ? v.Value.GetSingle() : (object)v.Value.GetString();
        }

        public static void SetInt(string key, int value) => s_Data[key] = value;
        public static void SetFloat(string key, float value) => s_Data[key] = value;
        public static void SetString(string key, string value) => s_Data[key] = value ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => s_Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => s_Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => s_Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => s_Data.ContainsKey(key);
        public static void DeleteKey(string key) => s_Data.Remove(key);
        public static void DeleteAll() => s_Data.Clear();

        public static void Save()
        {
            // With no folder given to Open, Save writes nothing, so values live only in memory for
            // the session. Unity's PlayerPrefs always has a platform store to write to.
            if (s_File == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (var kv in s_Data)
                {
                    w.WriteStartObject(kv.Key);
                    if (kv.Value is int i) w.WriteNumber("int", i);
                    else if (kv.Value is float f) w.WriteNumber("float", f);
                    else w.WriteString("string", (string)kv.Value);
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            var tmp = s_File + ".tmp";
            File.WriteAllBytes(tmp, stream.ToArray());
            File.Move(tmp, s_File, true);
        }
    }
}
