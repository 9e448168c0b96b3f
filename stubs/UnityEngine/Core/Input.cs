// Stand-in for Unity's Input and Screen (UnityEngine): keys, pointer and touch as the host sets them; a 720x1280 screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static float dpi { get { return 320f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; } = -2;
        public static bool fullScreen { get; set; } = true;
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();
        static Vector3 pointer;
        static Vector2 lastPointer;
        static bool pointerPressed;

        public static bool multiTouchEnabled { get; set; } = true;

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            releaseNext.Clear();
            pointer = Vector3.zero;
            lastPointer = Vector2.zero;
            pointerPressed = false;
        }

        internal static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
            releaseNext.Add(key);
        }

        internal static void SetPointer(Vector2 position, bool pressed)
        {
            lastPointer = new Vector2(pointer.x, pointer.y);
            pointer = new Vector3(position.x, position.y, 0f);
            if (pressed && !pointerPressed)
            {
                held.Add(KeyCode.Mouse0);
                down.Add(KeyCode.Mouse0);
            }
            else if (!pressed && pointerPressed)
            {
                held.Remove(KeyCode.Mouse0);
                up.Add(KeyCode.Mouse0);
            }
            pointerPressed = pressed;
        }

        // After each frame: the down/up flags of that frame end; keys pressed for one frame are released.
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in releaseNext)
            {
                held.Remove(k);
                up.Add(k);
            }
            releaseNext.Clear();
            lastPointer = new Vector2(pointer.x, pointer.y);
        }

        public static Vector3 mousePosition { get { return pointer; } }
        public static bool mousePresent { get { return false; } }
        public static bool touchSupported { get { return true; } }
        public static int touchCount { get { return pointerPressed || up.Contains(KeyCode.Mouse0) ? 1 : 0; } }

        public static Touch[] touches
        {
            get { return touchCount == 0 ? new Touch[0] : new Touch[] { GetTouch(0) }; }
        }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            Touch t = new Touch();
            t.position = new Vector2(pointer.x, pointer.y);
            t.deltaPosition = t.position - lastPointer;
            t.tapCount = 1;
            t.deltaTime = Time.unscaledDeltaTime;
            if (down.Contains(KeyCode.Mouse0)) t.phase = TouchPhase.Began;
            else if (up.Contains(KeyCode.Mouse0)) t.phase = TouchPhase.Ended;
            else t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
            return t;
        }

        static KeyCode MouseKey(int button) { return (KeyCode)((int)KeyCode.Mouse0 + button); }

        public static bool GetMouseButton(int button) { return held.Contains(MouseKey(button)); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(MouseKey(button)); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(MouseKey(button)); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        End = 279,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
        public static string deviceModel { get { return "StandIn"; } }
        public static string deviceName { get { return "StandIn"; } }
        public static string operatingSystem { get { return "Android OS 10"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int processorCount { get { return 4; } }
        public static bool supportsVibration { get { return false; } }
    }
}
