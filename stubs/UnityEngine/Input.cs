// Stand-in for the Unity engine: Input, set by the host through Engine.SetMouse/ReleaseMouse/PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static partial class Input
    {
        internal static Vector3 Mouse;
        internal static bool Held, PressPending, ReleasePending, FrameDown, FrameUp;
        internal static readonly HashSet<KeyCode> PendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> FrameKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => Mouse;

        public static bool GetMouseButton(int button) => button == 0 && (Held || FrameDown);
        public static bool GetMouseButtonDown(int button) => button == 0 && FrameDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && FrameUp;
        public static bool GetKeyDown(KeyCode key) => FrameKeys.Contains(key);

        // At the start of a frame: the presses and releases since the last frame become this frame's.
        internal static void BeginFrame()
        {
            FrameDown = PressPending;
            FrameUp = ReleasePending;
            PressPending = ReleasePending = false;
            FrameKeys.Clear();
            FrameKeys.UnionWith(PendingKeys);
            PendingKeys.Clear();
        }

        internal static void Clear()
        {
            Mouse = Vector3.zero;
            Held = PressPending = ReleasePending = FrameDown = FrameUp = false;
            PendingKeys.Clear();
            FrameKeys.Clear();
        }
    }
}
