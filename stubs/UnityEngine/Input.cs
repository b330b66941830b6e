// Stand-in for the Unity engine's Input. The host sets it: Input.mousePosition = v; Input.SetTouches(positions...); Input.PressKey(KeyCode.Escape) (GetKeyDown true during the next frame only).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input is plain state the host sets rather than device polling, and KeyCode holds only
    /// Escape, unlike Unity's full key list.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static void SetTouches(params Vector2[] positions)
        {
            touches = new Touch[positions.Length];
            for (int i = 0; i < positions.Length; i++) touches[i].position = positions[i];
        }

        public static void PressKey(KeyCode key) { pressed.Add(key); }

        internal static void NextFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); }
        internal static void Clear() { touches = new Touch[0]; mousePosition = Vector3.zero; pressed.Clear(); down.Clear(); }
    }
}
