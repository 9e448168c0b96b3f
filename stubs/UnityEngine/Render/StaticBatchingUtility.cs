// Stand-in for Unity's StaticBatchingUtility (UnityEngine): nothing is merged for drawing; the renderers are marked as part of a static batch.
namespace UnityEngine
{
    public sealed class StaticBatchingUtility
    {
        /// <summary>Marks every active mesh renderer with a mesh under root.</summary>
        public static void Combine(GameObject staticBatchRoot)
        {
            if (staticBatchRoot == null)
            {
                return;
            }
            Mark(staticBatchRoot.GetComponentsInChildren<MeshFilter>());
        }

        private static void Mark(MeshFilter[] filters)
        {
            for (int i = 0; i < filters.Length; i++)
            {
                MeshRenderer renderer = filters[i].GetComponent<MeshRenderer>();
                if (renderer != null && filters[i].sharedMesh != null && renderer.enabled)
                {
                    renderer.isPartOfStaticBatch = true;
                }
            }
        }
    }
}
