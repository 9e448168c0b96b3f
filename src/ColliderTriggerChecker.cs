/*
 * Filters trigger contacts and raises events when matching colliders enter and when the last one
 * leaves. CheckCondition applies the enabled state, the trigger-or-solid type, then the name,
 * layer and tag filters, and any failing filter rejects the collider. Accepted colliders are kept
 * in triggerInList, which decides when the enter and exit events fire.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
public class ColliderTriggerChecker : MonoBehaviour {
	public ColliderType colliderType = ColliderType.BothTriggerAndCollider;
	public LayerMask targetLayer;
	public List<string> targetTag = new List<string>();
	public bool useSpecialNameAsKeyWord = true;
	public string specialName= string.Empty;
	public bool OnlyTriggerWithFirstOne = true;
	public List<Collider> triggerInList = new List<Collider>();
	public UnityEvent triggerInAction = new UnityEvent();
	public UnityEvent triggerExitAction = new UnityEvent();
	public ColliderTriggerEvent triggerInColliderAction = new ColliderTriggerEvent();
	public ColliderTriggerEvent triggerExitColliderAction = new ColliderTriggerEvent();
	void Start()
	{

	}
	void OnTriggerEnter(Collider other) 
	{
		// With OnlyTriggerWithFirstOne set, a collider arriving while the list is non-empty is
		// neither tracked nor reported.
		if(triggerInList.Count == 0 || !OnlyTriggerWithFirstOne)
		{
			if(CheckCondition(other))
			{
				triggerInList.Add(other);
				InvokeAction(triggerInAction);
				InvokeAction(triggerInColliderAction,other);
			}
		}
	}
	void OnTriggerExit(Collider other) 
	{
		// A disabled component fails CheckCondition, so the enabled test lets it still drop
		// leaving colliders from the list, without raising events.
		if(!this.enabled || CheckCondition(other))
		{
			if(triggerInList.Contains(other))
			{
				triggerInList.Remove(other);
				// Exit events fire only when the list empties, and they pass the collider that
				// left last.
				if(triggerInList.Count == 0 && this.enabled)
				{
					InvokeAction(triggerExitAction);
					InvokeAction(triggerExitColliderAction,other);
				}
			}
		}
	}
	public bool CheckCondition(Collider other)
	{
		bool checkResult = true; ;
		if(checkResult && !this.enabled)
		{
			checkResult = false;
		}

		if(checkResult && colliderType != ColliderType.BothTriggerAndCollider)
		{

			if(colliderType == ColliderType.OnlyCollider && other.isTrigger ||
				colliderType == ColliderType.OnlyTrigger  && !other.isTrigger)
			{

				checkResult = false;
			}
		}
		if(!string.IsNullOrEmpty(specialName))
		{
			
			if((!useSpecialNameAsKeyWord && other.gameObject.name != specialName ) 
				||	(useSpecialNameAsKeyWord && ! other.gameObject.name.Contains(specialName)))
			{
				checkResult = false;
			}


		}
		// A mask of zero means any layer; for example, layer 8 tests the bit worth 256.
		if( checkResult && targetLayer.value > 0)
		{
			if( ((1 << other.gameObject.layer) & targetLayer.value) == 0 )
			{
				checkResult = false;
			}
		}
		// An empty tag list accepts any tag.
		if(checkResult && targetTag.Count > 0)
		{
			if(!targetTag.Contains(other.gameObject.tag))
			{
				checkResult = false;
			}
		}
		return checkResult;
	}
	public void InvokeAction(UnityEvent action)
	{
		if (action != null) 
		{
			action.Invoke();
		}
	}
	public void InvokeAction(ColliderTriggerEvent action,Collider other)
	{
		if (action != null) 
		{
			action.Invoke(other);
		}
	}
	public enum ColliderType
	{
		BothTriggerAndCollider = 0,
		OnlyTrigger = 1,
		OnlyCollider = 2,
	}
	[System.Serializable]
	public class ColliderTriggerEvent : UnityEvent<Collider>
	{
		
	}
}
