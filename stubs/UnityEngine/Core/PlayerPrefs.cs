// Stand-in for Unity's PlayerPrefs (engine not rebuilt): a JSON file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Read()
        {
            return System.IO.File.Exists(File)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) { return Read().ContainsKey(key); }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> d = Read();
            d[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(d));
        }

        /// <summary>
        /// Empty because SetString already writes the file; Unity writes prefs to disk on Save or
        /// on quit.
        /// </summary>
        public static void Save() { }
    }
}
