// Stand-in for Unity's Component and Behaviour (UnityEngine): the owner object, component lookups, enabled state.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        // lifecycle bookkeeping of the stand-in
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_OnEnableSent;
        [NonSerialized] internal Action<object>[] m_FrameMessages;

        internal override string GetName() { return m_GameObject != null ? m_GameObject.m_Name : m_Name; }
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else m_Name = value ?? ""; }

        // Whether this component counts as enabled (Behaviour and the stand-ins with an enabled flag override it).
        internal virtual bool EnabledFlag { get { return true; } }

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(false); }
        /// <summary>
        /// This stub has only the form without includeInactive, whereas Unity also has
        /// GetComponentsInParent&lt;T&gt;(bool includeInactive).
        /// </summary>
        public T[] GetComponentsInParent<T>() { return m_GameObject.GetComponentsInParent<T>(false); }

        /// <summary>
        /// This stub has only the name-only form, whereas Unity's SendMessage also takes an
        /// argument and a SendMessageOptions.
        /// </summary>
        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        internal override bool EnabledFlag { get { return m_Enabled; } }

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null) Engine.Refresh(m_GameObject, false);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }
}
