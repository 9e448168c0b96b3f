/*
 * Scales a button up while it is pressed and back when it is released or left. The DOTween tween
 * runs on animRoot, or on this transform if animRoot is unset, and uses unscaled time so it still
 * plays while Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonScaleTween_FlyReward : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerExitHandler
{

	public bool isRelative = false;
	private bool hasCaculateScaleValue = false;

	public Transform animRoot;
	public Vector3	scaleTarget = new Vector3(1.1f, 1.1f, 1.1f);
	public float	tweenTime = 0.3f;
	public Ease		ease = Ease.OutExpo;

	public Vector3	oldScale = Vector3.one;

	void Start()
	{

	}

	void CheckScaleValue()
	{
		// When relative, scaleTarget is a ratio to oldScale and is resolved once against the
		// actual scale of the tweened transform: local scale 2, target 1.1 and old 1 give target
		// 2.2 and old 2.
		if (isRelative && !hasCaculateScaleValue)
		{
			hasCaculateScaleValue = true;
			Vector3 localScale = (animRoot != null ? animRoot : transform).localScale;
			var target = new Vector3(localScale.x*scaleTarget.x/oldScale.x, localScale.y*scaleTarget.y/oldScale.y, localScale.z*scaleTarget.z/oldScale.z);
			oldScale = localScale;
			scaleTarget = target;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		CheckScaleValue();
		DOScale(scaleTarget);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		CheckScaleValue();
		DOScale(oldScale);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		CheckScaleValue();
		DOScale(oldScale);
	}

	public void DOScale(Vector3 value)
	{
		Transform target = animRoot != null ? animRoot: transform;
		target.DOScale(value, tweenTime).SetEase(ease).SetUpdate(true);
	}
}
