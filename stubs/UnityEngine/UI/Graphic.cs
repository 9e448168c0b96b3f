// Stand-in for Unity's Graphic and MaskableGraphic (UnityEngine.UI): colour, material, raycast target, and cross-fades of the render colour.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [System.NonSerialized] private Coroutine m_CrossFade;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public virtual void SetNativeSize() { }

        /// <summary>
        /// Unity returns at once when useRGB and useAlpha are both false, but this stub still stops
        /// any running fade and sets the render colour to its current value.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            CanvasRenderer r = canvasRenderer;
            Color from = r.GetColor();
            Color to = new Color(useRGB ? targetColor.r : from.r, useRGB ? targetColor.g : from.g, useRGB ? targetColor.b : from.b, useAlpha ? targetColor.a : from.a);
            if (m_CrossFade != null)
            {
                StopCoroutine(m_CrossFade);
                m_CrossFade = null;
            }
            if (duration <= 0f || !gameObject.activeInHierarchy)
            {
                r.SetColor(to);
                return;
            }
            m_CrossFade = StartCoroutine(CrossFade(r, from, to, duration, ignoreTimeScale));
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        private IEnumerator CrossFade(CanvasRenderer r, Color from, Color to, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                r.SetColor(Color.Lerp(from, to, elapsed / duration));
            }
            m_CrossFade = null;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
