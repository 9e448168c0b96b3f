// Stand-in for Unity's Sprite (UnityEngine): a rectangle of a texture with pivot, pixels per unit and local bounds.
using System;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;
        [SerializeField] private float m_PixelsPerUnit = 100f;
        [SerializeField] private Vector4 m_Border;

        /// <summary>Blank placeholder (what Resources hands out when no file is there): 100x100 pixels, centred pivot, one world unit wide.</summary>
        internal Sprite()
        {
            m_Texture = new Texture2D(100, 100);
            m_Rect = new Rect(0f, 0f, 100f, 100f);
            m_Pivot = new Vector2(50f, 50f);
        }

        private Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, Vector4 border)
        {
            m_Texture = texture;
            m_Rect = rect;
            m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            m_PixelsPerUnit = pixelsPerUnit;
            m_Border = border;
        }

        /// <summary>pivot is normalized (0..1 of the rect), as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: texture is null");
                return null;
            }
            if (rect.x < 0f || rect.y < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create sprite: the rect is outside the texture.");
                return null;
            }
            if (pixelsPerUnit <= 0f)
            {
                pixelsPerUnit = 100f;
            }
            return new Sprite(texture, rect, pivot, pixelsPerUnit, border);
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Rect textureRect { get { return m_Rect; } }
        public Vector2 textureRectOffset { get { return Vector2.zero; } }
        public bool packed { get { return false; } }
        /// <summary>Pivot in pixels from the rect's bottom left, as in Unity.</summary>
        public Vector2 pivot { get { return m_Pivot; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
        /// <summary>Left, bottom, right, top border in pixels.</summary>
        public Vector4 border { get { return m_Border; } }

        /// <summary>Local bounds in world units around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0.2f);
                Vector3 center = new Vector3((m_Rect.width * 0.5f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height * 0.5f - m_Pivot.y) / m_PixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }
    }

    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1
    }
}
