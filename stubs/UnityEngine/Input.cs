// Stand-in for UnityEngine.Input: keys, mouse buttons, axes and touches are set by the host (or a
// test) through the Set* methods below; GetKeyDown/GetKeyUp report the edges once, in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();

        static Vector3 mouse;

        // --- fed by the host ---

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key))
                pendingDown.Add(key);
            else if (!pressed && held.Remove(key))
                pendingUp.Add(key);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            SetKey(KeyCode.Mouse0 + button, pressed);
        }

        public static void SetMousePosition(Vector3 position)
        {
            mouse = position;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetTouches(params Touch[] touches)
        {
            touchList.Clear();
            touchList.AddRange(touches);
        }

        // Start of a frame: the edges set since the last frame become this frame's; touches that began,
        // moved or ended last frame become stationary or go.
        internal static void NewFrame()
        {
            down.Clear();
            up.Clear();
            down.UnionWith(pendingDown);
            up.UnionWith(pendingUp);
            pendingDown.Clear();
            pendingUp.Clear();
        }

        internal static void EndFrame()
        {
            for (int i = touchList.Count - 1; i >= 0; i--)
            {
                Touch t = touchList[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                    touchList.RemoveAt(i);
                else
                {
                    t.phase = TouchPhase.Stationary;
                    t.deltaPosition = Vector2.zero;
                    touchList[i] = t;
                }
            }
        }

        internal static void Reset()
        {
            held.Clear();
            pendingDown.Clear();
            pendingUp.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
            touchList.Clear();
            mouse = Vector3.zero;
        }

        // --- read by the game ---

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key) || down.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool anyKey
        {
            get { return held.Count > 0 || down.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return down.Count > 0; }
        }

        // A set axis wins; otherwise Horizontal/Vertical follow the arrow and WASD keys.
        public static float GetAxis(string axisName)
        {
            float v;
            if (axes.TryGetValue(axisName, out v))
                return v;
            if (axisName == "Horizontal")
                return KeyAxis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
            if (axisName == "Vertical")
                return KeyAxis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
            return 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        static float KeyAxis(KeyCode neg1, KeyCode neg2, KeyCode pos1, KeyCode pos2)
        {
            float v = 0f;
            if (GetKey(neg1) || GetKey(neg2))
                v -= 1f;
            if (GetKey(pos1) || GetKey(pos2))
                v += 1f;
            return v;
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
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
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
