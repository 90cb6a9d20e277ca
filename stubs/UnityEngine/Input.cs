// Stand-in for Unity's UnityEngine.Input: key, mouse and touch state that the host sets for the coming frame (Engine.PressKey/SetKey/SetMouse).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_releaseAfterFrame = new HashSet<KeyCode>();
        static bool s_mouseHeld, s_mouseDown, s_mouseUp;
        static Vector3 s_mousePosition, s_previousMousePosition;

        /// <summary>
        /// In this stub setting this changes nothing, because at most one touch is ever reported,
        /// unlike Unity, where it decides whether more than one touch is reported.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);

        public static Vector3 mousePosition => s_mousePosition;
        /// <summary>
        /// In this stub only button 0 is tracked and other buttons always give false, unlike Unity,
        /// which also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && s_mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_mouseUp;

        // One finger while the mouse button is held (and in the frame it is released), as on the phone.
        public static int touchCount => s_mouseHeld || s_mouseUp ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new System.ArgumentException("Index out of bounds.");
            Vector2 delta = (Vector2)(s_mousePosition - s_previousMousePosition);
            TouchPhase phase = s_mouseDown ? TouchPhase.Began : s_mouseUp ? TouchPhase.Ended : delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = 0, position = s_mousePosition, deltaPosition = s_mouseDown ? Vector2.zero : delta, phase = phase };
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && s_held.Add(key)) s_down.Add(key);
            if (!down && s_held.Remove(key)) s_up.Add(key);
        }

        internal static void PressKey(KeyCode key)
        {
            SetKey(key, true);
            s_releaseAfterFrame.Add(key);
        }

        internal static void SetMouse(bool down, Vector2 position)
        {
            s_mousePosition = position;
            if (down && !s_mouseHeld) { s_mouseHeld = true; s_mouseDown = true; }
            if (!down && s_mouseHeld) { s_mouseHeld = false; s_mouseUp = true; }
        }

        // After a frame: the Down/Up flags were valid for that frame only; pressed keys are released for the next one.
        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (KeyCode k in s_releaseAfterFrame) SetKey(k, false);
            s_releaseAfterFrame.Clear();
            s_mouseDown = false;
            s_mouseUp = false;
            s_previousMousePosition = s_mousePosition;
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_down.Clear();
            s_up.Clear();
            s_releaseAfterFrame.Clear();
            s_mouseHeld = s_mouseDown = s_mouseUp = false;
            s_mousePosition = s_previousMousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }
}
