// Stand-in for the game engine's Input, fed by the host: keys, axes, mouse buttons, touches and
// the gyroscope's attitude. A key pressed between frames reads as "down" during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public Vector3 rotationRate { get; set; }
        public Vector3 rotationRateUnbiased { get; set; }
        public Vector3 gravity { get; set; } = new Vector3(0f, 0f, -1f);
        public Vector3 userAcceleration { get; set; }
        public float updateInterval { get; set; } = 0.02f;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> downQueue = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> upQueue = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> downNow = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> upNow = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly Gyroscope gyroscope = new Gyroscope();

        public static Gyroscope gyro { get { return gyroscope; } }
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return downNow.Count > 0; } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static bool multiTouchEnabled { get; set; }
        public static Touch GetTouch(int index) { return touchList[index]; }

        // ---- host side ----
        public static void PressKey(KeyCode key) { if (held.Add(key)) downQueue.Add(key); }
        public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) upQueue.Add(key); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetTouches(params Touch[] touches) { touchList.Clear(); touchList.AddRange(touches); }

        internal static void BeginFrameUpdate()
        {
            downNow.Clear(); upNow.Clear();
            downNow.UnionWith(downQueue); upNow.UnionWith(upQueue);
            downQueue.Clear(); upQueue.Clear();
        }
        internal static void EndFrame() { }

        // ---- script side ----
        public static bool GetKey(KeyCode key) { return held.Contains(key) || downNow.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return downNow.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return upNow.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }

        static KeyCode Parse(string name)
        {
            switch (name)
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "left ctrl": return KeyCode.LeftControl;
            }
            if (name.Length == 1 && char.IsLetter(name[0])) return (KeyCode)char.ToLowerInvariant(name[0]);
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            return System.Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        }

        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float v) && v != 0f) return v;
            switch (axisName)
            {
                case "Horizontal": return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f);
            }
            return 0f;
        }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        static KeyCode Button(string buttonName)
        {
            switch (buttonName)
            {
                case "Fire1": return KeyCode.Mouse0;
                case "Fire2": return KeyCode.Mouse1;
                case "Fire3": return KeyCode.Mouse2;
                case "Jump": return KeyCode.Space;
            }
            return KeyCode.None;
        }
        public static bool GetButton(string buttonName) { return GetKey(Button(buttonName)) || (buttonName == "Fire1" && GetKey(KeyCode.LeftControl)); }
        public static bool GetButtonDown(string buttonName) { return GetKeyDown(Button(buttonName)) || (buttonName == "Fire1" && GetKeyDown(KeyCode.LeftControl)); }
        public static bool GetButtonUp(string buttonName) { return GetKeyUp(Button(buttonName)) || (buttonName == "Fire1" && GetKeyUp(KeyCode.LeftControl)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
    }
}
