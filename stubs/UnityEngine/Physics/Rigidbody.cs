// Stand-in for Unity's Rigidbody (UnityEngine): the game only names the type; nothing is simulated.

namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
