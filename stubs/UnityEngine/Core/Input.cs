// Stand-in for Unity's Input and Screen (UnityEngine): keys, pointer and touch as the host sets them; a 720x1280 screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static Vector3 pointer;
        static bool pointerPressed;

        internal static void Reset()
        {
            down.Clear();
            up.Clear();
            pointer = Vector3.zero;
            pointerPressed = false;
        }

        internal static void SetPointer(Vector2 position, bool pressed)
        {
            pointer = new Vector3(position.x, position.y, 0f);
            if (pressed && !pointerPressed)
            {
                down.Add(KeyCode.Mouse0);
            }
            else if (!pressed && pointerPressed)
            {
                up.Add(KeyCode.Mouse0);
            }
            pointerPressed = pressed;
        }

        // After each frame: the down/up flags of that frame end.
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        public static Vector3 mousePosition { get { return pointer; } }
        public static int touchCount { get { return pointerPressed || up.Contains(KeyCode.Mouse0) ? 1 : 0; } }

        /// <summary>
        /// Only the pointer's press ever enters this set, so keyboard keys such as Escape always
        /// give false in this stub, where Unity reports the key press.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Mouse0 = 323
    }
}
