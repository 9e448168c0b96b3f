// Stand-in for Unity's Sprite (UnityEngine): a rectangle of a texture with pivot, pixels per unit and local bounds.
using System;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private float m_PixelsPerUnit = 100f;

        /// <summary>Blank placeholder (what Resources hands out when no file is there): 100x100 pixels, centred pivot, one world unit wide.</summary>
        internal Sprite()
        {
            m_Texture = new Texture2D(100, 100);
            m_Rect = new Rect(0f, 0f, 100f, 100f);
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
    }
}
