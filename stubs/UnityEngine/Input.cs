// Stand-in for UnityEngine's Input: keys, buttons, mouse and touches, set by the Player for one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public sealed class Input
    {
        // Key names are lower case as Unity's ("w", "up", "escape"); "Cancel" is the Escape key.
        internal static readonly HashSet<string> s_Held = new HashSet<string>(), s_Down = new HashSet<string>(), s_Up = new HashSet<string>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static readonly bool[] s_MouseHeld = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];
        internal static Vector3 s_MousePosition;
        internal static Touch[] s_Touches = new Touch[0];

        static string Key(string name) => name == "Cancel" ? "escape" : name.ToLowerInvariant();

        public static bool GetKey(string name) => s_Held.Contains(Key(name));
        public static bool GetKeyDown(string name) => s_Down.Contains(Key(name));
        public static bool GetKeyUp(string name) => s_Up.Contains(Key(name));
        /// <summary>
        /// A button is read as the key of the same name, and only "Cancel" is remapped. Unity looks
        /// the name up in the Input Manager and throws ArgumentException for a button that is not
        /// set up there.
        /// </summary>
        public static bool GetButton(string buttonName) => GetKey(buttonName);
        public static bool GetButtonDown(string buttonName) => GetKeyDown(buttonName);
        public static bool GetButtonUp(string buttonName) => GetKeyUp(buttonName);
        /// <summary>
        /// An axis never set gives 0 here. Unity throws ArgumentException for an axis that is not
        /// defined in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static Vector3 mousePosition => s_MousePosition;
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && s_MouseHeld[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && s_MouseDown[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && s_MouseUp[button];

        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static Touch GetTouch(int index) => s_Touches[index];

        internal static void Press(string key) { key = Key(key); s_Held.Add(key); s_Down.Add(key); }

        // Ends the frame's presses: what went down this frame is released.
        internal static void EndFrame()
        {
            s_Up.Clear();
            foreach (var k in s_Down) { s_Held.Remove(k); s_Up.Add(k); }
            s_Down.Clear();
            for (int i = 0; i < 3; i++) { s_MouseUp[i] = s_MouseHeld[i]; s_MouseHeld[i] = s_MouseDown[i] = false; }
            s_Touches = new Touch[0];
            s_Axes.Clear();
        }

        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Axes.Clear();
            for (int i = 0; i < 3; i++) s_MouseHeld[i] = s_MouseDown[i] = s_MouseUp[i] = false;
            s_MousePosition = Vector3.zero;
            s_Touches = new Touch[0];
        }
    }
}
