// Stand-in for Curvy's metadata interface and Curvy Generator base types (FluffyUnderware.Curvy, .Generator): type names only.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    /// <summary>
    /// Marker of control-point metadata components (referenced by CurvyTypes.cs).
    /// </summary>
    public interface ICurvyMetadata
    {
    }
}

namespace FluffyUnderware.Curvy.Generator
{
    // The generator is not part of the game's run; these are the types CurvyTypes.cs names in its
    // interfaces. Nothing creates them.
    public class CGModule : MonoBehaviour
    {
    }

    public class CGData
    {
    }

    public class CGModuleInputSlot
    {
    }

    public class CGModuleOutputSlot
    {
    }

    public class CGDataRequestParameter
    {
    }
}
