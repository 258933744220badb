// Stand-in for the Unity engine: Input, Touch, TouchPhase and KeyCode. There is no keyboard, mouse or touch
// screen: keys come from a queue the Player fills (Engine.PressKey), the mouse stays still and unpressed,
// and there are no touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly List<KeyCode> queued = new List<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        internal static void PressKey(KeyCode key) {
            lock (queued) queued.Add(key);
        }

        // Called at the start of each frame: keys pressed last frame are released, queued keys go down.
        internal static void NextFrame() {
            up.Clear();
            foreach (KeyCode k in down) up.Add(k);
            down.Clear();
            lock (queued) {
                foreach (KeyCode k in queued) {
                    down.Add(k);
                    up.Remove(k);
                }
                queued.Clear();
            }
        }

        internal static void Reset() {
            lock (queued) queued.Clear();
            down.Clear();
            up.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }


        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static float GetAxis(string axisName) { return 0f; }

        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) {
            throw new System.IndexOutOfRangeException("Index out of bounds.");
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        S = 115,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274
    }
}
