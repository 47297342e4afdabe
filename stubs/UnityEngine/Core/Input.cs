// Stand-in for the engine's Input (UnityEngine): keys pressed by the host for one frame; no touch screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        End = 279,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index), "Index out of bounds."); }

        /// <summary>Start of a frame: the keys pressed since the last frame go down for this frame.</summary>
        internal static void NextFrame()
        {
            lock (s_Queued)
            {
                s_Down.Clear();
                s_Down.UnionWith(s_Queued);
                s_Queued.Clear();
            }
        }
    }
}
