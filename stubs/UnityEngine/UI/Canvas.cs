// Stand-in for Unity's Canvas, CanvasGroup and CanvasRenderer (UnityEngine): canvas settings, group alpha/interaction, and the per-graphic render colour.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private Camera m_WorldCamera;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private float m_ReferencePixelsPerUnit = 100f;

        public RenderMode renderMode { get { return m_RenderMode; } }
        public Camera worldCamera { get { return m_WorldCamera; } set { m_WorldCamera = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                    {
                        root = c;
                    }
                }
                return root;
            }
        }

        // The camera that events on this canvas are seen through: none for an overlay canvas (screen pixels are world units).
        internal Camera eventCamera
        {
            get
            {
                Canvas root = rootCanvas;
                return root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }

        // Whether every enabled group from `go` up (stopping after one that ignores its parents) allows it.
        internal static bool Allows(GameObject go, bool raycasts)
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled)
                    {
                        continue;
                    }
                    if (!(raycasts ? g.blocksRaycasts : g.interactable))
                    {
                        return false;
                    }
                    stop |= g.ignoreParentGroups;
                }
                if (stop)
                {
                    break;
                }
            }
            return true;
        }
    }

    // The colour a Graphic is drawn with on top of its own colour (set by CrossFadeColor/CrossFadeAlpha).
    public sealed class CanvasRenderer : Component
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color GetColor() { return m_Color; }

        public void SetColor(Color color) { m_Color = color; }
    }
}
