using UnityEngine;

namespace Defines
{
    /// <summary>
    /// Values shared by every scene: the UI root's scale and common tween scales, the current and
    /// previous scene, and the fixed strings (PlayerPrefs keys, formats).
    /// </summary>
    public static class GameData
    {
        public static PlayData g_PlayData = new PlayData();
        public static BaseScene g_curScene;
        public static SCENE g_lastScene = SCENE.Intro;
        public static Idiom gIdiom = new Idiom();
    }

    public class PlayData
    {
        // Scale of "UI Root", refreshed by each scene's Awake.
        public float scaleX = 1f;
        public float scaleY = 1f;

        // Uniform scales used by tweens.
        public Vector3 v01 = new Vector3(0.1f, 0.1f, 0.1f);
        public Vector3 v09 = new Vector3(0.9f, 0.9f, 0.9f);
        public Vector3 v12 = new Vector3(1.2f, 1.2f, 1.2f);
        public Vector3 v13 = new Vector3(1.3f, 1.3f, 1.3f);
        public Vector3 v40 = new Vector3(4.0f, 4.0f, 4.0f);
    }

    public class Idiom
    {
        // PlayerPrefs keys.
        public string strScore = "BestScore";
        public string strVibe = "Vibration";
        public string strSound = "Sound";
        public string strTuto = "Tutorial";

        public string strCount = "x {0}";
    }
}
