/*
 * Keeps two lists of objects in step with one watched object's active flag every frame. The first
 * list gets that flag and the second gets its negation, both through
 * UnlockTypePanel.ToggleOjectActive.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveTrack : MonoBehaviour
{
    public GameObject detectItem;
    public List<GameObject> sameActiveItems = new List<GameObject>();
    public List<GameObject> inverseActiveItems = new List<GameObject>();

	void Awake () 
    {
        if ( enabled )
        {
            CheckActive();
        }
	}
	
	void Start ()
    {
	
	}

    void Update()
    {
        CheckActive();
    }

    public void CheckActive()
    {
        // With no watched object assigned, neither list is touched.
        if ( detectItem == null )
        {
            return;
        }
        UnlockTypePanel.ToggleOjectActive(sameActiveItems ,detectItem.activeSelf );
        UnlockTypePanel.ToggleOjectActive(inverseActiveItems , !detectItem.activeSelf );
    }
}
