/*
 * Drives a timed reward tip. Start waits itemAnimDelay, then PlayAnim starts the intro animation.
 * After infoShowDuration, PlayItemAnim plays and hides the per-item reward animations, and after
 * itemAnimDuration the tip pops itself off the widget stack. With the defaults of 0.5, 4 and 2
 * seconds, the tip closes about 6.5 seconds after Start. Subclasses hook into PlayItemAnimFinish,
 * and the static ShowItemsTipW methods push the widget and attach a hide callback.
 */
using UnityEngine;
using DG.Tweening;
using milaTor.Widget;
using UnityEngine.UI;
using System;

public class ItemsTipW : Widget
{

    public Image[] icons;
    public UiAnimation uiAnimation;
    public GetRewardAnim[] anims;
    public GameObject[] particl;
    public float infoShowDuration = 4f;
    public float itemAnimDelay = 0.5f;
    public float itemAnimDuration = 2f;
    public string hideItemTweenName = "Congratulation";

    /// <summary>
    /// The empty override keeps the base Awake from running.
    /// </summary>
    protected override void Awake()
    {
    }

    protected virtual void Start()
    {

        DOVirtual.DelayedCall(itemAnimDelay, PlayAnim);
    }

    void OnDestroy()
    {
        DestroyWidget();

    }

    /// <summary>
    /// targetIcons must not be longer than icons, because each sprite index is used on icons
    /// directly. Leftover slots are hidden: with 3 icons and 2 sprites, slots 0 and 1 are shown and
    /// slot 2 is hidden.
    /// </summary>
    public virtual void SetIcons(params Sprite[] targetIcons)
    {
        for (int i = 0; i < targetIcons.Length; i++)
        {
            ImageSpriteSizeSetter sizeSetter = icons[i].GetComponent<ImageSpriteSizeSetter>();
            // A size setter, when present, handles the sprite and its size; otherwise the Image
            // takes the sprite at native size.
            if (sizeSetter != null)
            {
                sizeSetter.SetSprite(targetIcons[i]);
            }
            else
            {
                icons[i].sprite = targetIcons[i];
                icons[i].SetNativeSize();
            }
        }
        for (int i = 0; i < icons.Length; i++)
        {
            UnlockTypePanel.ToggleOjectActive(icons[i], i < targetIcons.Length);

        }
    }


    public void SetAnimTypeTarget(bool onlyFly, bool onlyMoveUp)
    {
        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i] != null)
            {
                SetFlyToTarget(anims[i], onlyFly, onlyMoveUp);
            }
        }
    }

    /// <summary>
    /// onlyMoveUp turns off the second animation stage, and onlyFly zeroes the move-up distance and
    /// time share so the item only flies.
    /// </summary>
    void SetFlyToTarget(GetRewardAnim anim, bool onlyFly, bool onlyMoveUp)
    {
        if (anim == null)
        {
            return;

        }

        anim.playAnim2 = !onlyMoveUp;

        if (onlyFly)
        {
            anim.moveUpDistance = 0;
            anim.moveUpTimePecent = 0;
        }
    }




    [ContextMenu("PlayAnim")]
    public void PlayAnim()
    {
        if (uiAnimation != null)
        {
            uiAnimation.StartPlay();
        }
        // Tagging the delayed call with the game object as its DOTween id lets it be found or
        // killed by that id.
        DOVirtual.DelayedCall(infoShowDuration, () =>
        {
            PlayItemAnim();
        }).SetId(gameObject);
    }

    public virtual void PlayItemAnim()
    {
        PlayItemAnimStart();
        DOVirtual.DelayedCall(itemAnimDuration, () =>
        {
            PlayItemAnimFinish();
        }).SetId(gameObject);

    }

    protected void PlayItemAnimStart()
    {
        // Only active animations play, and each is deactivated once started. Null slots are logged
        // rather than skipped silently.
        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i] != null)
            {

                if (anims[i].gameObject.activeSelf)
                {
                    anims[i].PlayAnim();
                    anims[i].gameObject.SetActive(false);
                }
            }
            else
            {
                Debug.LogError(gameObject.name + " hase Null Amis At " + i, gameObject);
            }
        }
        for (int i = 0; i < particl.Length; i++)
        {
            if (particl[i] != null)
            {

                particl[i].SetActive(false);
            }
            else
            {
                Debug.LogError(gameObject.name + " hase Null particl At " + i, gameObject);
            }
        }
        // An empty tween name means no extra item is hidden.
        if (!string.IsNullOrEmpty(hideItemTweenName))
        {
            milaTor.Widget.UITween.HideTween(hideItemTweenName);
        }

    }

    protected virtual void PlayItemAnimFinish()
    {
        CloseTip();
    }

    public void CloseTip()
    {
        // Pops by this widget's own Id rather than whatever is on top.
        milaTor.Widget.wSingleton<WidgetManager>.Instance.Pop(this.Id);
    }




    /// <summary>
    /// Pushes the tip first so SetIcons works on the live widget instance.
    /// </summary>
    public static ItemsTipW ShowItemsTipW(WidgetName id, Action callback, params Sprite[] iconSprites)
    {

        ItemsTipW tip = ShowItemsTipW(id, callback);
        tip.SetIcons(iconSprites);
        return tip;
    }
    public static ItemsTipW ShowItemsTipW(WidgetName id, Action callback)
    {

        milaTor.Widget.wSingleton<WidgetManager>.Instance.Push(id, true, true, false, false, true);
        // The id must name a widget that is an ItemsTipW; otherwise the cast yields null.
        var item = milaTor.Widget.wSingleton<WidgetManager>.Instance.GetWidget(id) as ItemsTipW;
        if (callback != null)
        {
            // The callback runs on every OnHide of this widget.
            item.OnHide.AddListener(() =>
            {
                callback();
            });
        }
        return item;
    }
}
