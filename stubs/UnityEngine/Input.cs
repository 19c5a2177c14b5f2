// Stand-in for Unity's Input (mouse button 0 as the touch, mouse position, key presses) and KeyCode; fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        struct MouseEvent { public Vector2 position; public bool pressed; }

        static readonly Queue<MouseEvent> s_MouseQueue = new Queue<MouseEvent>();
        static readonly HashSet<KeyCode> s_KeysQueued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static bool s_Held, s_Down, s_Up;
        static Vector3 s_Position;

        internal static void QueueMouse(Vector2 position, bool pressed) { s_MouseQueue.Enqueue(new MouseEvent { position = position, pressed = pressed }); }
        internal static void QueueKey(KeyCode key) { s_KeysQueued.Add(key); }

        internal static void Clear()
        {
            s_MouseQueue.Clear(); s_KeysQueued.Clear(); s_KeysDown.Clear();
            s_Held = s_Down = s_Up = false;
            s_Position = Vector3.zero;
        }

        // Called at the start of each frame: takes the next queued mouse change and the keys pressed since the last frame.
        internal static void NextFrame()
        {
            s_Down = s_Up = false;
            if (s_MouseQueue.Count > 0)
            {
                var e = s_MouseQueue.Dequeue();
                s_Position = new Vector3(e.position.x, e.position.y, 0f);
                s_Down = e.pressed && !s_Held;
                s_Up = !e.pressed && s_Held;
                s_Held = e.pressed;
            }
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_KeysQueued);
            s_KeysQueued.Clear();
        }

        public static Vector3 mousePosition { get { return s_Position; } }
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always report false here, unlike Unity,
        /// which reports the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323
    }
}
