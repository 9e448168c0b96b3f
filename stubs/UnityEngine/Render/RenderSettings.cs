// Stand-in for Unity's RenderSettings (UnityEngine): the scene's skybox, fog and ambient settings as data.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class RenderSettings : Object
    {
        static RenderSettings()
        {
            Engine.OnReset += Clear;
        }

        public static Material skybox { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);

        private static void Clear()
        {
            skybox = null;
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        }
    }
}
