// Stand-in for Unity's Input and its input manager. Device is the host's entry: it presses keys and moves axes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
    }

    public static class Device
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> frameStart = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool anyInput;

        /// <summary>Names of the plugged joysticks, as Input.GetJoystickNames reports them.</summary>
        public static List<string> JoystickNames = new List<string>();
        /// <summary>True while the player's last input came from a joystick.</summary>
        public static bool usingJoystick;
        public static Vector3 mousePosition;

        public static void Press(KeyCode key) { held.Add(key); anyInput = true; usingJoystick = key >= KeyCode.JoystickButton0; }
        public static void Release(KeyCode key) => held.Remove(key);
        /// <summary>Moves a device axis such as "Mouse ScrollWheel" or a stick; 0 lets the bound keys drive it again.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; anyInput = true; }

        internal static void BeginFrame() => frameStart = new HashSet<KeyCode>(held);
        internal static void EndFrame() => previous = frameStart;

        internal static void Reset()
        {
            held.Clear();
            previous.Clear();
            frameStart.Clear();
            axes.Clear();
            JoystickNames.Clear();
            usingJoystick = anyInput = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Input
    {
        static Dictionary<string, (KeyCode[] pos, KeyCode[] neg)> config;

        static Dictionary<string, (KeyCode[] pos, KeyCode[] neg)> Config
        {
            get
            {
                if (config != null)
                    return config;
                config = new Dictionary<string, (KeyCode[], KeyCode[])>();
                string text = Resources.Load<TextAsset>("InputConfig")?.text ?? "";
                foreach (string line in text.Split('\n').Select(l => l.Trim()).Where(l => l.Contains('=') && !l.StartsWith("#")))
                {
                    string[] sides = line.Substring(line.IndexOf('=') + 1).Split('|');
                    config[line.Substring(0, line.IndexOf('=')).Trim()] = (Keys(sides[0]), sides.Length > 1 ? Keys(sides[1]) : new KeyCode[0]);
                }
                return config;
            }
        }

        static KeyCode[] Keys(string s) => s.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(k => Enum.Parse<KeyCode>(k)).ToArray();

        public static bool GetKey(KeyCode key) => Device.frameStart.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Device.frameStart.Contains(key) && !Device.previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !Device.frameStart.Contains(key) && Device.previous.Contains(key);
        public static bool anyKeyDown => Device.frameStart.Any(k => !Device.previous.Contains(k));
        public static Vector3 mousePosition => Device.mousePosition;
        public static string[] GetJoystickNames() => Device.JoystickNames.ToArray();

        /// <summary>
        /// A name missing from the input config gives false here, unlike Unity, which throws an
        /// ArgumentException for a button that is not set up.
        /// </summary>
        public static bool GetButtonDown(string name) => GetNamedButtonDown(name);
        public static bool GetButtonUp(string name) => GetNamedButtonUp(name);
        /// <summary>
        /// Returns the same snapped -1, 0 or 1 as GetAxisRaw, with no sensitivity or gravity
        /// smoothing, unlike Unity, where GetAxis eases toward the target; an unknown name gives 0
        /// rather than Unity's exception.
        /// </summary>
        public static float GetAxis(string name) => GetNamedAxis(name);
        public static float GetAxisRaw(string name) => GetNamedAxis(name);

        internal static bool anyInputYet => Device.anyInput;
        internal static bool lastInputWasJoystick => Device.usingJoystick;

        internal static KeyCode[] KeysFor(string name) => Config.TryGetValue(name, out var k) ? k.pos.Concat(k.neg).ToArray() : new KeyCode[0];
        internal static bool GetNamedButton(string name) => Config.TryGetValue(name, out var k) && k.pos.Any(GetKey);
        internal static bool GetNamedButtonDown(string name) => Config.TryGetValue(name, out var k) && k.pos.Any(GetKeyDown) && !k.pos.Any(x => Device.previous.Contains(x));
        internal static bool GetNamedButtonUp(string name) => Config.TryGetValue(name, out var k) && k.pos.Any(GetKeyUp) && !k.pos.Any(GetKey);

        internal static float GetNamedAxis(string name)
        {
            if (Device.axes.TryGetValue(name, out float v) && v != 0)
                return v;
            if (!Config.TryGetValue(name, out var k))
                return 0;
            return (k.pos.Any(GetKey) ? 1 : 0) - (k.neg.Any(GetKey) ? 1 : 0);
        }
    }
}
