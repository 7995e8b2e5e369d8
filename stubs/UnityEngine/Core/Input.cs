// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine): input is fed through a queue
// (stand-in only: PressKey, SetMouse, SetScroll, SetTouches) whose changes take effect at the start of the
// next Engine.Step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Touch(int fingerId, TouchPhase phase, Vector2 position, Vector2 deltaPosition, int tapCount = 1)
        {
            this.fingerId = fingerId;
            this.phase = phase;
            this.position = position;
            this.deltaPosition = deltaPosition;
            this.tapCount = tapCount;
        }

        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        private static readonly List<Action> queue = new List<Action>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static readonly bool[] buttons = new bool[3];
        private static readonly bool[] buttonsDown = new bool[3];
        private static readonly bool[] buttonsUp = new bool[3];
        private static Vector3 mouse;
        private static Vector2 scroll;
        private static Touch[] touchList = new Touch[0];

        // On a device a touch also drives the mouse functions unless this is turned off.
        public static bool simulateMouseWithTouches { get; set; } = true;

        public static Vector3 mousePosition { get { return mouse; } }
        public static Vector2 mouseScrollDelta { get { return scroll; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static int touchCount { get { return touchList.Length; } }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && buttonsDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && buttonsUp[button]; }

        // Stand-in only: the key is down for the next frame (GetKeyDown and GetKey), up the frame after.
        public static void PressKey(KeyCode key)
        {
            queue.Add(() => { keysDown.Add(key); keysHeld.Add(key); });
        }

        // Stand-in only: mouse position and left button (0) state from the next frame on.
        public static void SetMouse(Vector3 position, bool buttonDown) { SetMouse(position, buttonDown, 0); }

        // Stand-in only: as SetMouse, for any button (0 left, 1 right, 2 middle).
        public static void SetMouse(Vector3 position, bool buttonDown, int button)
        {
            queue.Add(() => ApplyMouse(position, buttonDown, button));
        }

        // Stand-in only: the scroll delta for the next frame only.
        public static void SetScroll(Vector2 delta) { queue.Add(() => scroll = delta); }

        // Stand-in only: the touches from the next frame on, until changed; with simulateMouseWithTouches
        // the first touch also sets the mouse position and left button.
        public static void SetTouches(params Touch[] touches)
        {
            Touch[] copy = touches == null ? new Touch[0] : (Touch[])touches.Clone();
            queue.Add(() =>
            {
                touchList = copy;
                if (!simulateMouseWithTouches) return;
                if (copy.Length > 0)
                    ApplyMouse(copy[0].position, copy[0].phase != TouchPhase.Ended && copy[0].phase != TouchPhase.Canceled, 0);
                else if (buttons[0])
                    ApplyMouse(mouse, false, 0);
            });
        }

        private static void ApplyMouse(Vector3 position, bool down, int button)
        {
            mouse = position;
            if (down && !buttons[button]) buttonsDown[button] = true;
            if (!down && buttons[button]) buttonsUp[button] = true;
            buttons[button] = down;
        }

        // Start of a frame: last frame's one-frame states end, then the queued changes apply.
        internal static void BeginFrame()
        {
            foreach (KeyCode k in keysDown) keysHeld.Remove(k);
            keysDown.Clear();
            for (int i = 0; i < 3; i++) { buttonsDown[i] = false; buttonsUp[i] = false; }
            scroll = Vector2.zero;
            Action[] pending = queue.ToArray();
            queue.Clear();
            foreach (Action a in pending) a();
        }

        internal static void Reset()
        {
            queue.Clear();
            keysDown.Clear();
            keysHeld.Clear();
            for (int i = 0; i < 3; i++) { buttons[i] = false; buttonsDown[i] = false; buttonsUp[i] = false; }
            mouse = Vector3.zero;
            scroll = Vector2.zero;
            touchList = new Touch[0];
            simulateMouseWithTouches = true;
        }
    }
}
