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

        private static void Clear()
        {
            skybox = null;
        }
    }
}
