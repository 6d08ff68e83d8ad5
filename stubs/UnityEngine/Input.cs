// Stand-in for Unity's UnityEngine.Input and KeyCode (engine not available here): fed by Engine.Tap/Drag/PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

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
