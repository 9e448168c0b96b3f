/*
 * Holds several actions (UnityEvents set in the inspector) and runs one of them, picked at
 * random, on InvokeRandomAction - e.g. the reward given for a watched ad.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RandomActions : MonoBehaviour
{
    public List<UnityEvent> actions = new List<UnityEvent>();

    [ContextMenu("InvokeRandomAction")]
    public void InvokeRandomAction()
    {
        if (actions.Count == 0)
        {
            return;
        }
        int index = UnityEngine.Random.Range(0, actions.Count);
        if (actions[index] != null)
        {
            actions[index].Invoke();
        }
    }
}
