// Stand-in for Unity's immediate-mode GUI class (UnityEngine): the drawing state (depth, color, enabled) is kept; nothing is drawn.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class GUI
    {
        static GUI()
        {
            Engine.OnReset += () =>
            {
                depth = 0;
                color = Color.white;
            };
        }

        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }
}
