// Stand-in for UnityEngine.Input and KeyCode: input state set by a host or a test through stand-in setters; key/button down and up flags last for the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Plus = 43, Minus = 45,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Equals = 61,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static Input() => Frames.BeforeFrame += () =>
        {
            down.Clear();
            up.Clear();
            down.UnionWith(nextDown);
            up.UnionWith(nextUp);
            nextDown.Clear();
            nextUp.Clear();
        };

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }

        public static string inputString
        {
            get
            {
                var text = new System.Text.StringBuilder();
                bool shift = GetKey(KeyCode.LeftShift) || GetKey(KeyCode.RightShift);
                // Characters are rebuilt from the keys that went down this frame, in hash-set
                // order. Only letters, digits, space, plus, minus, equals, backspace and return
                // produce one. Unity reports the text actually typed, in typing order, with the
                // keyboard layout applied.
                foreach (KeyCode key in down)
                {
                    if (key >= KeyCode.A && key <= KeyCode.Z) text.Append((char)((shift ? 'A' : 'a') + (key - KeyCode.A)));
                    else if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) text.Append((char)('0' + (key - KeyCode.Alpha0)));
                    else if (key == KeyCode.Space || key == KeyCode.Plus || key == KeyCode.Minus || key == KeyCode.Equals) text.Append((char)key);
                    else if (key == KeyCode.Backspace) text.Append('\b');
                    else if (key == KeyCode.Return || key == KeyCode.KeypadEnter) text.Append('\n');
                }
                return text.ToString();
            }
        }

        static KeyCode Key(string name)
        {
            string compact = name.Replace(" ", "");
            if (compact.Length == 1 && char.IsDigit(compact[0])) return KeyCode.Alpha0 + (compact[0] - '0');
            if (Enum.TryParse(compact, true, out KeyCode key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(Key(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Key(name));

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>
        /// An axis that was never set gives 0 in this stub, where Unity throws an ArgumentException
        /// for an axis not set up in the Input Manager. Values are returned as set, with no
        /// smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        public static void ResetInputAxes()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            nextDown.Clear();
            nextUp.Clear();
            axes.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) nextDown.Add(key);
            if (!isDown && held.Remove(key)) nextUp.Add(key);
        }

        public static void SetMouseButton(int button, bool isDown) => SetKey(KeyCode.Mouse0 + button, isDown);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetMousePosition(Vector3 position) => mousePosition = position;
    }
}
