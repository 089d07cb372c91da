// Stand-in for UnityEngine.Input: one pointer and the keys, set by host/ before each frame. Off the
// editor the pointer is also the first touch, as on a phone.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// BeginFrame snapshots the pointer and keys set by host code, and EndFrame keeps them as last
    /// frame's, which the Down and Up queries compare. Key codes count from 0 in order, unlike
    /// Unity, where A is 97.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        A, D, S, W,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        F1, F2, F3, F4, F5, F6,
        Escape, Home, Menu,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        // What host/ feeds for the next frame.
        public static Vector3 pointerPosition;
        public static bool bPointerDown;
        static HashSet<KeyCode> setKeysHeld = new HashSet<KeyCode>();

        static bool bLastDown;
        static Vector3 vLastPosition;
        static HashSet<KeyCode> setKeysLast = new HashSet<KeyCode>();
        static HashSet<KeyCode> setKeysNow = new HashSet<KeyCode>();
        static bool bDown, bPressedNow, bReleasedNow;
        static Vector3 vPosition;
        static Touch[] arrTouches = new Touch[0];

        public static void SetKey(KeyCode key, bool bHeld)
        {
            if (bHeld) setKeysHeld.Add(key);
            else setKeysHeld.Remove(key);
        }

        internal static void BeginFrame()
        {
            bDown = bPointerDown;
            vPosition = pointerPosition;
            bPressedNow = bDown && !bLastDown;
            bReleasedNow = !bDown && bLastDown;
            setKeysNow = new HashSet<KeyCode>(setKeysHeld);
            arrTouches = new Touch[0];
            if (!Application.isEditor && (bDown || bReleasedNow))
            {
                Touch touch = new Touch();
                touch.position = vPosition;
                if (bPressedNow) touch.phase = TouchPhase.Began;
                else if (bReleasedNow) touch.phase = TouchPhase.Ended;
                else if (vPosition != vLastPosition) touch.phase = TouchPhase.Moved;
                else touch.phase = TouchPhase.Stationary;
                arrTouches = new Touch[] { touch };
            }
        }

        internal static void EndFrame()
        {
            bLastDown = bDown;
            vLastPosition = vPosition;
            setKeysLast = setKeysNow;
        }

        internal static void Reset()
        {
            pointerPosition = Vector3.zero;
            bPointerDown = false;
            bLastDown = bDown = bPressedNow = bReleasedNow = false;
            vLastPosition = vPosition = Vector3.zero;
            setKeysHeld.Clear();
            setKeysLast = new HashSet<KeyCode>();
            setKeysNow = new HashSet<KeyCode>();
            arrTouches = new Touch[0];
        }

        public static Vector3 mousePosition { get { return vPosition; } }
        public static int touchCount { get { return arrTouches.Length; } }
        public static Touch[] touches { get { return arrTouches; } }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is tracked, so Unity's right (1) and middle (2) buttons always give
            // false here.
            return button == 0 && bPressedNow;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && bReleasedNow;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return setKeysNow.Contains(key) && !setKeysLast.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !setKeysNow.Contains(key) && setKeysLast.Contains(key);
        }
    }
}
