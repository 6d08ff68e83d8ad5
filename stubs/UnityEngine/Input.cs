// Stand-in for Unity's UnityEngine.Input and KeyCode (engine not available here): fed by Engine.Tap/Drag/PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly Queue<(Vector3 pos, bool down, bool up, bool held)> s_mouseQueue = new Queue<(Vector3, bool, bool, bool)>();
        internal static readonly HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        static bool s_down, s_up, s_held;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => 0;
        public static bool GetMouseButton(int button) => button == 0 && s_held;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_up;
        public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);
        public static bool GetKey(KeyCode key) => s_keys.Contains(key);
        public static bool anyKeyDown => s_keys.Count > 0 || s_down;

        // Takes this frame's input: the keys pressed since the last frame and the next queued mouse state.
        internal static void BeginFrame()
        {
            s_keys.Clear(); s_keys.UnionWith(s_pendingKeys); s_pendingKeys.Clear();
            s_down = s_up = false;
            if (s_mouseQueue.Count > 0) { var f = s_mouseQueue.Dequeue(); mousePosition = f.pos; s_down = f.down; s_up = f.up; s_held = f.held; }
        }
        internal static void Reset() { s_mouseQueue.Clear(); s_pendingKeys.Clear(); s_keys.Clear(); s_down = s_up = s_held = false; mousePosition = Vector3.zero; }
    }
}
