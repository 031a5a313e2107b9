using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

namespace PreviewLabs
{
    /// <summary>
    /// Key/value store behind Stats, written as one line to the save file. Two files are written in
    /// turn and the newest complete one is loaded, so an interrupted write never loses the save.
    /// </summary>
    public static class SaveSystem
    {
        static readonly string[] Files = { "save0.txt", "save1.txt" };
        const string End = "#";
        const string CountKey = "SaveCount";

        static Hashtable table = new Hashtable();
        static string activeFile;
        static int saveCount;

        public static string GetString(string key, string defaultValue = "")
        {
            return table.ContainsKey(key) ? (string)table[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            table[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(key), out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static bool HasKey(string key)
        {
            return table.ContainsKey(key);
        }

        /// <summary>
        /// Erases every value, and the save files with them, so no earlier save is merged back.
        /// </summary>
        public static void DeleteAll()
        {
            table.Clear();
            foreach (string file in Files)
            {
                File.Delete(Path.Combine(Application.persistentDataPath, file));
            }
            activeFile = null;
        }

        /// <summary>
        /// One line: escaped key=value pairs joined by '&', ending with '#', which a cut-off write
        /// lacks.
        /// </summary>
        public static string Serialize(Hashtable data)
        {
            return string.Concat(data.Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal).Select(k => Uri.EscapeDataString(k) + "=" + Uri.EscapeDataString((string)data[k]) + "&")) + End;
        }

        /// <summary>
        /// The table a Serialize line holds (empty for one that is cut off or damaged).
        /// </summary>
        public static Hashtable Deserialize(string line)
        {
            return Parse(line) ?? new Hashtable();
        }

        public static string[] Keys()
        {
            return table.Keys.Cast<string>().ToArray();
        }

        static Hashtable Parse(string line)
        {
            if (line == null || !line.EndsWith(End))
            {
                return null;
            }
            Hashtable parsed = new Hashtable();
            foreach (string pair in line.Substring(0, line.Length - End.Length).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=');
                if (parts.Length != 2)
                {
                    return null;
                }
                parsed[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
            }
            return parsed;
        }

        public static void OnLoadSuccess(string loadString)
        {
            table = Deserialize(loadString);
        }

        /// <summary>
        /// Writes the table to the save file through CoreStuff, and to the cloud when asked.
        /// </summary>
        public static void Flush(bool saveToCloud = false)
        {
            table[CountKey] = (++saveCount).ToString();
            string target = Path.GetFileName(GetCurrentFileName(true));
            CoreStuff.Instance.SaveGame(Serialize(table), () => { activeFile = target; }, (string reason) => { Debug.LogError(reason); }, saveToCloud);
        }

        /// <summary>
        /// Loading reads the active file; saving writes the other one.
        /// </summary>
        public static string GetCurrentFileName(bool forSaving)
        {
            string active = activeFile ?? Files[1];
            string name = forSaving ? (active == Files[0] ? Files[1] : Files[0]) : active;
            return Path.Combine(Application.persistentDataPath, name);
        }

        static Hashtable ReadFile(string file)
        {
            string path = Path.Combine(Application.persistentDataPath, file);
            return File.Exists(path) ? Parse(File.ReadLines(path).FirstOrDefault()) : null;
        }

        /// <summary>
        /// The complete file with the highest save count becomes the active one.
        /// </summary>
        public static void DetermineActiveSaveFile()
        {
            activeFile = null;
            saveCount = 0;
            foreach (string file in Files)
            {
                Hashtable saved = ReadFile(file);
                int count = saved == null ? -1 : int.Parse(saved.ContainsKey(CountKey) ? (string)saved[CountKey] : "0");
                if (saved != null && (activeFile == null || count > saveCount))
                {
                    activeFile = file;
                    saveCount = count;
                }
            }
        }

        /// <summary>
        /// A file that a cut-off write left incomplete is moved aside (.damaged), so it is never
        /// loaded; with no complete file left the load fails and the game starts from defaults.
        /// </summary>
        public static void UpgradeOldSaveFile()
        {
            foreach (string file in Files)
            {
                string path = Path.Combine(Application.persistentDataPath, file);
                if (File.Exists(path) && ReadFile(file) == null)
                {
                    File.Move(path, path + ".damaged", true);
                }
            }
        }

        /// <summary>
        /// Takes from the previous save the keys that the loaded one lacks, as when a write was made
        /// before the save had been loaded.
        /// </summary>
        public static void MergeOldData()
        {
            Hashtable old = ReadFile(activeFile == Files[0] ? Files[1] : Files[0]);
            if (old == null || activeFile == null)
            {
                return;
            }
            foreach (string key in old.Keys)
            {
                if (!table.ContainsKey(key))
                {
                    table[key] = old[key];
                }
            }
        }
    }
}
