// Stand-in for UnityEngine's Application, Screen, SystemInfo, Debug, Handheld, Resources and
// SceneManager: the platform that host/ picks, and what a phone would do shown as printed lines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor,
        Android,
        IPhonePlayer,
    }

    public static class Application
    {
        /// <summary>Set by host/: true in the editor, false on a device.</summary>
        public static bool isEditor = true;
        public static string persistentDataPath = "save";

        public static RuntimePlatform platform { get { return isEditor ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android; } }

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.bQuit = true;
        }

        public static void OpenURL(string url)
        {
            Engine.Print("url: " + url);
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            Engine.Print("resolution: " + width + "x" + height);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print("log: " + message);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Engine.Print("vibrate");
        }
    }

    public class Texture2D : Object
    {
    }

    /// <summary>
    /// Assets that host/ registers by path (blank placeholder art).
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, Object> dicAssets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            dicAssets[path] = asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (dicAssets.TryGetValue(path, out asset) && asset && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            return null;
        }

        internal static void Reset()
        {
            dicAssets.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
        }
    }
}
