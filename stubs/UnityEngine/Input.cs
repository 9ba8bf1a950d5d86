// Stand-in for UnityEngine.Input: axes, buttons, keys, the mouse and touches hold what the host set
// for the current frame. Up edges compare the frame with the one before it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        LeftBracket = 91,
        RightBracket = 93,
        O = 111,
        P = 112,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    /// <summary>A finger on a touch screen.</summary>
    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        private static readonly List<Touch> Touches = new List<Touch>();

        public static int touchCount { get { return Touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return Touches[index];
        }

        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        private static readonly HashSet<string> Buttons = new HashSet<string>();
        private static readonly HashSet<string> PreviousButtons = new HashSet<string>();
        private static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> PreviousKeys = new HashSet<KeyCode>();
        private static readonly bool[] Mouse = new bool[3];

        public static Vector3 mousePosition { get; private set; }

        public static float GetAxis(string axisName)
        {
            float value;
            return Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetButtonUp(string buttonName) { return !Buttons.Contains(buttonName) && PreviousButtons.Contains(buttonName); }

        public static bool GetKeyUp(KeyCode key) { return !Keys.Contains(key) && PreviousKeys.Contains(key); }

        public static bool GetMouseButton(int button) { return Mouse[button]; }

        /// <summary>Stand-in only: the axis value from now on.</summary>
        public static void SetAxis(string axisName, float value) { Axes[axisName] = value; }

        /// <summary>Stand-in only: whether the button is held from now on.</summary>
        public static void SetButton(string buttonName, bool held) { Set(Buttons, buttonName, held); }

        /// <summary>Stand-in only: whether the key is held from now on.</summary>
        public static void SetKey(KeyCode key, bool held) { Set(Keys, key, held); }

        /// <summary>Stand-in only: one finger at that position from now on, or none when it is lifted.</summary>
        public static void SetTouch(Vector2 position, bool held)
        {
            Touches.Clear();
            if (held)
            {
                Touches.Add(new Touch { position = position });
            }
        }

        /// <summary>Stand-in only: the pointer position and whether the button is held from now on.</summary>
        public static void SetMouse(Vector3 position, int button, bool held)
        {
            mousePosition = position;
            Mouse[button] = held;
        }

        private static void Set<T>(HashSet<T> set, T item, bool held)
        {
            if (held)
            {
                set.Add(item);
            }
            else
            {
                set.Remove(item);
            }
        }

        internal static void EndFrame()
        {
            PreviousButtons.Clear();
            PreviousButtons.UnionWith(Buttons);
            PreviousKeys.Clear();
            PreviousKeys.UnionWith(Keys);
        }

        internal static void ResetState()
        {
            Axes.Clear();
            Buttons.Clear();
            Keys.Clear();
            System.Array.Clear(Mouse, 0, Mouse.Length);
            Touches.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }
}
