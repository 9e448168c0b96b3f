/*
 * Puts a sprite on an Image and sizes the image to the sprite's shape inside the box the image
 * has in the layout (boxSize, taken from the image the first time when left zero), keeping the
 * sprite's aspect ratio, so icons of any size fit their slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageSpriteSizeSetter : MonoBehaviour
{
    public Image image;
    public Vector2 boxSize = Vector2.zero;

    public RectTransform rectTransform
    {
        get { return transform as RectTransform; }
    }

    void Reset()
    {
        image = GetComponent<Image>();
    }

    public void SetSprite(Sprite sprite)
    {
        if (image == null)
        {
            image = GetComponent<Image>();
            if (image == null)
            {
                Debug.LogError(gameObject.name + " has no Image", gameObject);
                return;
            }
        }
        RectTransform rect = image.rectTransform;
        if (boxSize.x <= 0 || boxSize.y <= 0)
        {
            boxSize = rect.sizeDelta;
        }
        image.sprite = sprite;
        if (sprite == null)
        {
            return;
        }
        image.SetNativeSize();
        Vector2 size = rect.sizeDelta;
        if (size.x > 0 && size.y > 0 && boxSize.x > 0 && boxSize.y > 0)
        {
            float ratio = Mathf.Min(boxSize.x / size.x, boxSize.y / size.y);
            rect.sizeDelta = size * ratio;
        }
    }
}
