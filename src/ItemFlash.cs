/*
 * Blinks every renderer under this object for a set time by toggling them on and off every
 * stateInterval seconds. StartFlash collects the renderers, including inactive children, and turns
 * them on. Update counts down in unscaled time, so blinking continues while the game time scale is
 * zero. StopFlash ends the blinking and turns the renderers back on when forceOnWhileStopFlash is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemFlash : MonoBehaviour {
    public float flashTimeLeft = 0;
    public bool inFlashing;
    public float stateTimeLeft = 0;
    public float stateInterval = 0.2f;
    public bool forceOnWhileStopFlash = true;
    private bool inFlashingItemStateOn;
    private List<Renderer> rendererList = new List<Renderer>();
	// Use this for initialization
	void Start () 
    {
        GetRenderItems();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (flashTimeLeft > 0)
        {
            inFlashing = true;
            flashTimeLeft -= Time.unscaledDeltaTime;
            // When stateTimeLeft is 0, as on a first flash, the next update toggles at once. For
            // example, a 1 s flash at 0.2 s turns the renderers off immediately and then swaps
            // them about every 0.2 s.
            if(stateTimeLeft <= 0)
            {
                FlashState();                
            }
            else
            {
                stateTimeLeft -= Time.unscaledDeltaTime;
            }
        }
        else if (inFlashing)
        {
            StopFlash();
        }
	}

    public void StartFlash(float time)
    {
        flashTimeLeft = time;
        GetRenderItems();
        SetItemState(true);
    }

    public void StopFlash()
    {
        flashTimeLeft = 0;
        inFlashing = false;
        if (forceOnWhileStopFlash) SetItemState(true);
    }

    [ContextMenu("GetRenderItems")]
    private void GetRenderItems()
    {
        rendererList.Clear();
        rendererList.AddRange(GetComponentsInChildren<Renderer>(true));
    }

    public void FlashState()
    {
        stateTimeLeft = stateInterval;
        SetItemState(!inFlashingItemStateOn);
    }

    public void SetItemState(bool isOn)
    {
        inFlashingItemStateOn = isOn;
        for (int i = 0; i < rendererList.Count; ++i)
        {
            if (rendererList[i] != null) rendererList[i].enabled = isOn;
        }
    }
}
