/*
 * Holds the player's profile in memory, mirrors it to a JSON file in the persistent data folder,
 * and appends timestamped lines to a debug log beside it. Init picks between reading the saved
 * file and writing a fresh default one. Save serializes whatever the shared profile field holds at
 * that moment, so callers change profile first and then call Save.
 */
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Defines
{
    public class Profile
    {
        public int bestScore = 0;
        public bool bSound = true;
        public bool bVibration = false;
    }

    /// <summary>
    /// The player's profile, kept in a file under Application.persistentDataPath, with a debug log
    /// beside it.
    /// </summary>
    public static class MyProfile
    {
        public static Profile profile = new Profile();

        /// <summary>
        /// IncludeFields is needed because Profile has only public fields and no properties;
        /// without it the serializer would write an empty object and reading it back would leave
        /// every default.
        /// </summary>
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static string strProfilePath { get { return Path.Combine(Application.persistentDataPath, "profile.json"); } }
        static string strDebugPath { get { return Path.Combine(Application.persistentDataPath, "debug.log"); } }

        /// <summary>
        /// Loads the saved profile, or starts and saves a default one (sound on, vibration off, best 0).
        /// </summary>
        public static void Init()
        {
            if (File.Exists(strProfilePath))
            {
                Load();
            }
            else
            {
                profile = new Profile();
                Save();
            }
        }

        public static void Load()
        {
            if (File.Exists(strProfilePath))
            {
                // Load replaces profile with a newly built instance, so a key missing from the
                // file keeps that field's initializer value, such as bSound true.
                profile = JsonSerializer.Deserialize<Profile>(File.ReadAllText(strProfilePath), options);
            }
        }

        public static void Save()
        {
            // The folder is created first, so the write succeeds on a first run; an existing
            // folder is left as it is.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(strProfilePath, JsonSerializer.Serialize(profile, options));
        }

        public static void WriteDebugData(string strData)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(strDebugPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strData + Environment.NewLine);
        }
    }
}
