// Stands in for Unity's engine (UnityEngine): Input, fed by the Player's typed keys (no touches, no mouse), and the OnGUI pass's Event.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum EventType { Repaint = 7 }

    // OnGUI runs once a frame here, as the repaint pass.
    public class Event
    {
        public static Event current { get; } = new Event();
        public EventType type { get { return EventType.Repaint; } }
    }

    public static class Input
    {
        static readonly Queue<KeyCode> s_Queued = new Queue<KeyCode>();
        static KeyCode s_ThisFrame = KeyCode.None;

        // The Player queues a typed key; it is down, held and up during one following frame.
        public static void QueueKey(KeyCode key) { lock (s_Queued) s_Queued.Enqueue(key); }

        internal static void Reset() { lock (s_Queued) s_Queued.Clear(); s_ThisFrame = KeyCode.None; }
        internal static void BeginFrame() { lock (s_Queued) s_ThisFrame = s_Queued.Count > 0 ? s_Queued.Dequeue() : KeyCode.None; }
        internal static void EndFrame() { s_ThisFrame = KeyCode.None; }

        public static bool GetKey(KeyCode key) { return key != KeyCode.None && s_ThisFrame == key; }
        /// <summary>
        /// Here this gives the same answer as GetKey. Unity gives true only in the frame the key is
        /// released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return GetKey(key); }

        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        /// <summary>
        /// Always the origin here. Unity reports the pointer's pixel position.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        /// <summary>
        /// Always false here. Unity reports whether the button is held.
        /// </summary>
        public static bool GetMouseButton(int button) { return false; }
    }
}
