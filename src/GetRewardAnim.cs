/*
 * Reward icon animation. PlayAnim makes a flying copy of this object (so the original can be
 * hidden at once) and plays it on real time: the copy moves up by moveUpDistance during the first
 * moveUpTimePecent of animTime, then (playAnim2) flies to the FinalPosition of targetType (the
 * money or gold counter) in the rest of animTime, and is removed at the end.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class GetRewardAnim : MonoBehaviour
{
    public float animTime = 1f;
    public bool playAnim2 = true;
    public float moveUpDistance = 100f;
    public float moveUpTimePecent = 0.3f;
    public FinalPosition.PositionType targetType = FinalPosition.PositionType.Money;

    [ContextMenu("PlayAnim")]
    public void PlayAnim()
    {
        Transform parent = transform.parent;
        FinalPosition window = FinalPosition.GetFinalPosition(FinalPosition.PositionType.FWindow);
        if (window != null)
        {
            parent = window.transform;
        }
        GameObject copy = (GameObject)Instantiate(gameObject, parent, false);
        Transform item = copy.transform;
        item.position = transform.position;
        copy.SetActive(true);

        float upTime = animTime * Mathf.Clamp01(moveUpTimePecent);
        float flyTime = animTime - upTime;
        if (upTime > 0 && moveUpDistance != 0)
        {
            Vector3 up = Vector3.up * moveUpDistance;
            if (item.parent != null)
            {
                up = item.parent.TransformVector(up);
            }
            item.DOMove(item.position + up, upTime).SetEase(Ease.OutQuad).SetUpdate(true);
        }
        DOVirtual.DelayedCall(upTime, () =>
        {
            if (copy == null)
            {
                return;
            }
            FinalPosition target = FinalPosition.GetFinalPosition(targetType);
            if (playAnim2 && target != null && flyTime > 0)
            {
                item.DOMove(target.transform.position, flyTime).SetEase(Ease.InQuad).SetUpdate(true);
            }
        });
        DOVirtual.DelayedCall(animTime, () =>
        {
            if (copy != null)
            {
                Destroy(copy);
            }
        });
    }

    public static void InvokeAction(Action action)
    {
        if (action != null)
        {
            action();
        }
    }
}
