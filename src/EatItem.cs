/*
 * Hides a collectible's skin, disables this component and plays its sound when eaten; checkPoint
 * is not read here.
 */
using UnityEngine;
using DG.Tweening;
using milaTor.Widget;

public class EatItem : MonoBehaviour
{
    public SavemeCheckPoint checkPoint;
    public Transform skinRoot;
    public string soundEffect = "EatItem";
	// Use this for initialization
	void Start ()
	{
		
	}
	
    public void PlayEatEffect()
    {
        enabled = false;
        skinRoot.gameObject.SetActive(false);
        SoundSetting.PlaySound(soundEffect);
    }
}
