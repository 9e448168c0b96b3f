// Stand-in for Unity's SceneManagement namespace (UnityEngine.SceneManagement): imported by the game and nothing used from it, so it is only declared.
namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker
    {
    }
}
