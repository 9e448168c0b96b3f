// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): the current event system, selection, and whether the pointer is over UI.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        static EventSystem()
        {
            Engine.OnReset += () => s_EventSystems.Clear();
        }

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
        }

        [SerializeField] private int m_DragThreshold = 10;
        [System.NonSerialized] private GameObject m_CurrentSelected;
        [System.NonSerialized] private bool m_SelectionGuard;

        public int pixelDragThreshold { get { return m_DragThreshold; } }
        public bool alreadySelecting { get { return m_SelectionGuard; } }

        /// <summary>
        /// Unlike Unity, this stub only stores the object: it sends no deselect or select events
        /// and logs no error on a reentrant call.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_SelectionGuard || selected == m_CurrentSelected)
            {
                return;
            }
            m_SelectionGuard = true;
            m_CurrentSelected = selected;
            m_SelectionGuard = false;
        }

        protected override void OnEnable()
        {
            if (!s_EventSystems.Contains(this))
            {
                s_EventSystems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
        }
    }
}
