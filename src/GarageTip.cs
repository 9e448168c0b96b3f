/*
 * Places a tip button over a world object, or over the top bar's first-purchase button, and
 * mirrors that button's animated sprite. When both animations exist, Start disables the local one
 * so that Update copies the top bar's sprite each frame instead. A click marks the button chosen,
 * forwards to the top bar's first-purchase handler and destroys the tip.
 */
using UnityEngine;

public class GarageTip : MonoBehaviour
{
	public Camera worldCamera;
	public Transform worldItem;
	public ThreeStateButton targetButton;
	void Start ()
    {
		targetButton._button.onClick.AddListener(OnClick);
        current = targetButton.GetComponentInChildren<UiAnimation>();
        if (TopBarW.instance.firstPuechaseButton != null)
        {
            target = TopBarW.instance.firstPuechaseButton.GetComponentInChildren<UiAnimation>();
        }
        if (current != null && target != null)
        {
            current.enabled = false;
        }

        UpdateSprite();
    }


    public void OnClick()
    {
        targetButton.SetChoosed(true);

        TopBarW.instance.OnFirstPuechaseClick();

        Destroy(this.gameObject);
    }

    UiAnimation current;
    UiAnimation target;
    void Update()
    {
        UpdateSprite();
        TrackWorldItem();
    }

    [ContextMenu("TrackWorldItem")]
    public void TrackWorldItem()
    {
        if(worldCamera != null && worldItem != null)
        {
            // Screen position of the world item; z is replaced by the button's own z, so only x
            // and y follow the item.
            Vector3 pos = worldCamera.WorldToScreenPoint(worldItem.position);
            pos.z = targetButton.transform.position.z;
            targetButton.transform.position = pos;
        }
        else if(current != null && target != null)
        {
            current.transform.position = target.transform.position;
        }
    }

    void UpdateSprite()
    {
        // Assigns only when the sprite differs, so SetNativeSize runs on changes rather than every
        // frame.
        if (current != null && target != null && current.shower.sprite != target.shower.sprite)
        {
            current.shower.sprite = target.shower.sprite;
            if (target.setNativeSize)
            {
                current.shower.SetNativeSize();
            }
        }
    }
}
