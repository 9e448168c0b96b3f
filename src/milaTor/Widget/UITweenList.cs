/*
 * Plays show and hide tweens over an ordered list of element groups, staggering each group by an
 * interval plus its own delay. ShowTweens and HideTweens return the total stagger time, so callers
 * can schedule work after it. When hideElemntWithReverOrder is set, the hide list is rebuilt as
 * the show list reversed before each hide or hide-state setup.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace milaTor.Widget
{
	public class UITweenList : MonoBehaviour
	{
	    
		[Serializable]
		public class TweenElement
		{
			public float delayTime;
			public List<UITween> items = new List<UITween>();

			/// <summary>
			/// An element counts as active if any non-null item's object is active both locally and
			/// in the hierarchy.
			/// </summary>
			public bool CheckIfActiveItems()
			{
				var isAct = false;
				for (var index = 0; index < items.Count; index++)
				{
					if (items[index] != null )
					{
						if(items[index].gameObject.activeSelf&& items[index].gameObject.activeInHierarchy)
						{
							isAct = true;
							break;
						}
					}
					
				}
				return isAct;
			}
		}

		public delegate void TweenEventMethod(List<UITween> list, bool ingorePreState = true);

		public delegate void TweenStateMethod(List<UITween> list);

		public bool isAutoPlay;
		public bool ignoreInactiveItemDelay = true;
		public float showInterval = 0.3f;
		public float hideInterval = 0.3f;
		public bool hideElemntWithReverOrder = true;
		public List<TweenElement> elementList = new List<TweenElement>();
		public List<TweenElement> elementHideList = new List<TweenElement>();

		void Start()
		{
			if(isAutoPlay)
			{
				ShowTweens();
			}
		}

	    

		public void StartShowTweens()
		{
			ShowTweens();
		}
		public float ShowTweens()
		{
			SetTweensInitShow();
			return StartTweens(UITween.ShowTween, elementList, showInterval,ignoreInactiveItemDelay);
		}

		public void StartHideTweens()
		{
			HideTweens();
		}
		public float HideTweens()
		{
			CheckElementHideList();
			return StartTweens(UITween.HideTween, elementHideList, hideInterval, ignoreInactiveItemDelay);
		}

		public void SetTweensInitShow()
		{
			SetTweenState(UITween.SetTweenShow, elementList);
		}

		public void SetTweenInitHide()
		{
			CheckElementHideList();
			SetTweenState(UITween.SetTweenTarget, elementHideList);
		}

		private void CheckElementHideList()
		{
			if(hideElemntWithReverOrder)
			{
				elementHideList.Clear();
				elementHideList.AddRange(elementList);
				elementHideList.Reverse();
			}
		}

		private static float StartTweens(TweenEventMethod eventMethod, List<TweenElement> elementList, float interval, bool ignoreInactiveItemDelay)
		{
			if(interval<=0)
			{
				interval = 0;
			}
			int actItemCount = 0;
			float delayCount = 0;
			
			for(int index = 0; index < elementList.Count; index++)
			{
				// With ignoreInactiveItemDelay, inactive elements are skipped and add neither
				// their delay nor an interval step.
				if(ignoreInactiveItemDelay && !elementList[index].CheckIfActiveItems())
					continue;
				
				delayCount += elementList[index].delayTime;
				// Each group starts at its position among active groups times interval, plus the
				// delays summed so far. With interval 0.3 and delays 0, 0.2, 0, the starts are 0,
				// 0.5 and 0.8, and 1.1 is returned. The return excludes the tweens' own durations.
				StartTweens(eventMethod, elementList[index].items, actItemCount*interval+delayCount);
				actItemCount++;
			}
			return actItemCount*interval+delayCount;
		}
		
		private static void StartTweens(TweenEventMethod eventMethod, List<UITween> items, float delay)
		{
			// A zero delay runs the tween immediately within this call instead of through
			// DOVirtual.
			if(delay>0)
			{
				DOVirtual.DelayedCall(delay,delegate
				{
					eventMethod(items);
				});
			}
			else
			{
				eventMethod(items);
			}
		}

		private static void SetTweenState(TweenStateMethod eventMethod, List<TweenElement> elementList)
		{
			for(int index = 0; index < elementList.Count; index++)
			{
				SetTweenState(eventMethod, elementList[index].items);
			}
		}

		private static void SetTweenState(TweenStateMethod eventMethod, List<UITween> items)
		{
			eventMethod(items);
		}
	}
}
