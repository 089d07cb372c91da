// Stand-in for UnityEngine.PlayerPrefs: integer settings read from and saved to a file under
// Application.persistentDataPath (written only on Save).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Values load from a tab-separated file on first access, skipping lines without a key and an
    /// integer; Reset drops them so the file is read again.
    /// </summary>
    public static class PlayerPrefs
    {
        const string strFile = "PlayerPrefs.txt";
        static Dictionary<string, int> dicValues;

        static Dictionary<string, int> values
        {
            get
            {
                if (dicValues == null)
                {
                    dicValues = new Dictionary<string, int>();
                    string strPath = Path.Combine(Application.persistentDataPath, strFile);
                    if (File.Exists(strPath))
                    {
                        foreach (string strLine in File.ReadAllLines(strPath))
                        {
                            string[] arrParts = strLine.Split('\t');
                            int value;
                            if (arrParts.Length == 2 && int.TryParse(arrParts[1], out value)) dicValues[arrParts[0]] = value;
                        }
                    }
                }
                return dicValues;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            List<string> listLines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) listLines.Add(pair.Key + "\t" + pair.Value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, strFile), listLines);
        }

        internal static void Reset()
        {
            dicValues = null;
        }
    }
}
