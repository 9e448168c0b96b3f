/*
 * Scales a target, animRoot if set and otherwise this object, with DOTween on pointer events. A
 * press grows it to scaleTarget, and a release or pointer exit shrinks it back to oldScale. In
 * onlyOnClickEvent mode, a press instead plays one grow-and-return cycle and invokes onClickEvent
 * when it ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonScaleTween : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public bool onlyOnClickEvent;
    public UnityEvent onClickEvent = new UnityEvent();
    private bool hasCaculateScaleValue;
    public Transform animRoot;
    public Transform targetObject {
        get {
            return animRoot != null ? animRoot : transform;
        }
    }
    public bool isRelative=true;
    public Vector3 scaleTarget = new Vector3(1.1f, 1.1f, 1.1f);
    public float tweenTime = 0.3f;
    public Ease ease = Ease.OutExpo;
    public Vector3 oldScale = Vector3.one;
    // Use this for initialization
    void Start()
    {
    }
    void CheckScaleValue() {
        // In relative mode, the first call treats scaleTarget as a ratio to oldScale and rescales
        // it from the target's real scale: real 2, scaleTarget 1.1 and oldScale 1 give a new
        // target of 2.2 and an oldScale of 2.
        if (isRelative && !hasCaculateScaleValue) {
            hasCaculateScaleValue = true;
            var tmpOldScale = targetObject.localScale;
            Vector3 tmpScale = new Vector3(
                tmpOldScale.x * scaleTarget.x / oldScale.x, 
                tmpOldScale.y * scaleTarget.y / oldScale.y, 
                tmpOldScale.z * scaleTarget.z / oldScale.z);
            oldScale = tmpOldScale;
            scaleTarget = tmpScale;
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        CheckScaleValue();
        if (!onlyOnClickEvent)
        {
            DOScale(scaleTarget);
        }
        else {
            DOScale(oldScale, scaleTarget).OnComplete(onClickEvent.Invoke);
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        CheckScaleValue();
        if (!onlyOnClickEvent) {
            DOScale(oldScale);
        }
    }
    //当鼠标移出区域的时候还原(移动端触摸效果一样)
    public void OnPointerExit(PointerEventData eventData)
    {
        CheckScaleValue();
        if (!onlyOnClickEvent)
        {
            DOScale(oldScale);
        }
    }
    public Tweener DOScale(Vector3 value)
    {
        // Killing earlier tweens on the target stops press and release animations from fighting;
        // SetUpdate(true) runs them on unscaled time.
        targetObject.DOKill();
        return targetObject.DOScale(value, tweenTime).SetEase(ease).SetUpdate(true);
    }
    public Tweener DOScale(Vector3 oldValue, Vector3 value)
    {
        targetObject.DOKill();
        targetObject.localScale = oldValue;
        // Two yoyo loops grow to the target and come back, so OnComplete runs only after the scale
        // has returned to oldValue.
        return targetObject.DOScale(value, tweenTime).SetEase(ease).SetUpdate(true).SetLoops(2, LoopType.Yoyo);
    }
}
