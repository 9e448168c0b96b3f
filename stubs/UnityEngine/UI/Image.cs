// Stand-in for Unity's Image (UnityEngine.UI): sprite, fill settings, native size from the sprite.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // The sprite's pixel size scaled by the canvas's reference pixels per unit over the sprite's.
        public override void SetNativeSize()
        {
            Sprite s = m_Sprite;
            if (s == null)
            {
                return;
            }
            Canvas c = canvas;
            float reference = c != null ? c.referencePixelsPerUnit : 100f;
            float scale = s.pixelsPerUnit > 0f ? reference / s.pixelsPerUnit : 1f;
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(s.rect.width * scale, s.rect.height * scale);
        }
    }
}
