// Stand-in for the Unity engine: Input, whose state the host sets each frame, with KeyCode, Touch and TouchPhase.
// Not Unity's code; only the members this project calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { X, Z }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The host sets the state after Time.Advance and before the frame's Update.
    public static class Input
    {
        // Pixels from the bottom-left corner of the screen.
        public static Vector3 mousePosition;
        // The fingers on the screen this frame.
        public static Touch[] touches = new Touch[0];

        static bool[] s_buttons = new bool[3];
        // Keys held, with the Time.frameCount at which each went down.
        static Dictionary<KeyCode, int> s_keys = new Dictionary<KeyCode, int>();

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        // 0 left, 1 right, 2 middle.
        public static void SetMouseButton(int button, bool down) { s_buttons[button] = down; }

        public static bool GetMouseButton(int button) { return s_buttons[button]; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
            {
                s_keys.Remove(key);
            }
            else if (!s_keys.ContainsKey(key))
            {
                s_keys[key] = Time.frameCount;
            }
        }

        public static bool GetKey(KeyCode key) { return s_keys.ContainsKey(key); }

        // True only in the frame in which the key went down.
        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return s_keys.TryGetValue(key, out frame) && frame == Time.frameCount;
        }
    }
}
