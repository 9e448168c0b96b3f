/*
 * Animates the draw as a highlight frame that hops from tile to tile. Items are placed on marker
 * transforms gathered from itemPositionParents. ExcuteAction takes the tile nearest the frame as
 * the start and sets a target value that adds extra full rounds. CheckChangeElement then runs as a
 * chain of fade out, move, fade in and wait, with the wait shaped by the curve, and steps one tile
 * at a time. At the target it hides the frame and calls Finish. The frame's position drives
 * GetCurrentPointElementIndex, so it also drives the knot events and the reported reward.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 框架抽獎
/// LotteryFrameMoveControl.cs
/// </summary>
public class LotteryFrameMoveControl : LotteryBaseControl
{
    public bool useLocalTransformInfo;
    public CanvasGroup frameCanvasGroup;

    /// <summary>
    /// Each parent's children, in sibling order, become the tile positions, and their order sets
    /// the hop order.
    /// </summary>
    public List<Transform> itemPositionParents = new List<Transform>();
	public List<Transform> itemPositions = new List<Transform>();
    /// <summary>
    /// The wait before the next hop, recomputed at every step.
    /// </summary>
    public float tempDuration;
    public bool clockwise = true;

    public float frameShowTweenDuration = 0.5f;
    public float frameHideTweenDuration = 0.1f;

    public bool skipUnavailableItems = true;
    public int additionRoundCount = 2;
    int preValue;
    int targetValue;

    [ContextMenu("GetItemPositions")]
	public void GetItemPositions ()
	{
		itemPositions.Clear ();
		for (int i = 0; i < itemPositionParents.Count; i++) {
			GetChildPosition (ref itemPositions, itemPositionParents [i]);
		}
	}

	/// <summary>
	/// Appends children in sibling order; with includeDisactive false, inactive children are left
	/// out.
	/// </summary>
	public void GetChildPosition ( ref List<Transform> positions ,Transform parent,bool includeDisactive = true)
	{
		for (int i = 0; i < parent.childCount; i++) {
			if (includeDisactive || parent.GetChild (i).gameObject.activeSelf) {
				positions.Add (parent.GetChild (i));
			}
		}
	}
    /// <summary>
    /// 依順逆轉動
    /// </summary>
    public int moveDirection
	{
		get{ 
			return clockwise ? 1 : -1;
		}
	}

    public void ShowFrame(int elementIndex, System.Action callback = null)
    {
        // The frame snaps onto the tile first and is then faded in; the callback runs after the
        // fade.
        frameCanvasGroup.transform.position = items[elementIndex].transform.position;
        frameCanvasGroup.transform.rotation = items[elementIndex].transform.rotation;
        FadeFrame(1, frameShowTweenDuration, callback);
    }

    public void HideFrame(System.Action callback = null)
    {
        FadeFrame(0, frameHideTweenDuration, callback);
    }

    public void FadeFrame( float endValue ,float duration , System.Action callback = null)
    {
        // Killing running tweens keeps an earlier fade from finishing later and overriding this
        // one.
        frameCanvasGroup.DOKill();
        if (duration > 0)
        {
            frameCanvasGroup.DOFade(endValue, duration).SetUpdate(ignoreTimeScale)
                .OnComplete(()=> {
                    LotteryBaseControl.Invoke(callback);
                });
        }
        else
        {
            frameCanvasGroup.alpha = endValue;
            LotteryBaseControl.Invoke(callback);
        }
    }

  protected override void Start()
  {
    base.Start();
    // The markers only serve as layout anchors, so they are hidden, and the frame starts
    // invisible.
    HidePositions();
        FadeFrame(0,0);
  }

  void HidePositions()
  {
    for (int i = 0; i < itemPositionParents.Count; i++)
    {
      if (itemPositionParents[i].gameObject.activeSelf)
      {
        itemPositionParents[i].gameObject.SetActive(false);
      }
    }
  }

    /// <summary>
    /// 執行抽獎動作
    /// </summary>
    protected override void ExcuteAction()
    {
      base.ExcuteAction();
        // The spin starts from the tile nearest the frame.
        preValue = GetCurrentPointElementIndex();
        // Example: 8 items, target 3, 2 rounds, clockwise gives 3 + 2 * 8 = 19; each step moves
        // preValue by one in moveDirection until it reaches this.
        targetValue = targetElementIndex + additionRoundCount * items.Count * moveDirection;
        // The hops start once the frame has faded in on the start tile.
        ShowFrame(ClampElementIndex(preValue), () => {
            DOVirtual.DelayedCall(Mathf.Lerp(0, duration, (float)preValue / targetValue), CheckChangeElement, ignoreTimeScale);
        });
    }

    public void CheckChangeElement()
    {
        if ((targetValue - preValue) * moveDirection > 0)
        {
            preValue += moveDirection;
            int elementIndex = ClampElementIndex(preValue);
            // Only one extra step is taken, so an unavailable tile is skipped unless the next tile
            // is unavailable too.
            if (skipUnavailableItems && !items[elementIndex].isAvailable)
            {
                preValue += moveDirection;
                elementIndex = ClampElementIndex(preValue);
            }
            // The wait follows the curve at progress preValue/targetValue, e.g. duration 2 and a
            // curve value of 0.25 give 0.5 seconds.
            tempDuration = duration * tweenAnimationCurve.Evaluate((float)preValue / targetValue);

            // Each hop hides the frame, moves it, shows it, waits and then calls this method
            // again, so the chain runs until targetValue is reached.
            HideFrame(() =>
            {
                ShowFrame(elementIndex, () =>
                {
                    DOVirtual.DelayedCall(tempDuration, CheckChangeElement, ignoreTimeScale);
                });
            });
        }
        else
        {
            HideFrame(() => {
                // Finish reads the tile nearest the hidden frame, which still sits on the last
                // tile reached.
                Finish();
            });
        }
    }


    public override void ApplyLayout()
	{
		base.ApplyLayout ();
		for (int i = 0; i < items.Count; i++) {
			LotteryFrameMoveElement item = items [i] as LotteryFrameMoveElement;
			if (useLocalTransformInfo) {
				// itemPositions must hold at least items.Count entries; item i takes marker i.
				item.transform.localPosition = itemPositions [i].localPosition;
				item.transform.localRotation = itemPositions [i].localRotation;
			} else {
				item.transform.position = itemPositions [i].position;
				item.transform.rotation = itemPositions [i].rotation;
			}
		}
	}

	public override int GetCurrentPointElementIndex ()
	{
		return GetNearstItems (frameCanvasGroup.transform);
	}

	public int GetNearstItems (Transform target)
	{
		int resultIndex = -1 ;
		float distance = float.MaxValue;
		float tempDistance = 0;
		Vector3 targetPosition = target.position;
		for (int i = 0; i < items.Count; i++) {
			tempDistance = Vector3.Distance ( targetPosition , items [i].transform.position);
			// The strict comparison keeps the first of equally near items; with no items the
			// result is -1.
			if( distance > tempDistance ){
				distance = tempDistance;
				resultIndex = i ;	
			}
		}


		return resultIndex;
	}

	public int ClampElementIndex ( int index )
	{
		if (index < 0) {
			index -= Mathf.FloorToInt ((float)index / items.Count) * items.Count;
		}
		// Wraps a value that includes full rounds back onto a tile, e.g. 19 with 8 items gives 3.
		index %= items.Count;
		return index;
	}
}
