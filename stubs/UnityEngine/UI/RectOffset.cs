// Stand-in for Unity's RectOffset (UnityEngine): left/right/top/bottom padding of layout groups.
using System;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left;
        [SerializeField] private int m_Right;
        [SerializeField] private int m_Top;
        [SerializeField] private int m_Bottom;

        public RectOffset() { }

        public RectOffset(int left, int right, int top, int bottom)
        {
            m_Left = left;
            m_Right = right;
            m_Top = top;
            m_Bottom = bottom;
        }

        /// <summary>
        /// These are read-only here, while Unity's left, right, top and bottom also have setters.
        /// </summary>
        public int left { get { return m_Left; } }
        public int right { get { return m_Right; } }
        public int top { get { return m_Top; } }
        public int bottom { get { return m_Bottom; } }

        public override string ToString()
        {
            return "RectOffset (l:" + m_Left + " r:" + m_Right + " t:" + m_Top + " b:" + m_Bottom + ")";
        }
    }
}
