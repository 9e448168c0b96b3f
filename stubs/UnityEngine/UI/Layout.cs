// Stand-in for Unity's layout groups (UnityEngine.UI): kept as data (nothing is laid out).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get { return m_Padding; } }
    }

    public class HorizontalLayoutGroup : LayoutGroup { }
}
