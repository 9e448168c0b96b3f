/*
 * Hides the optional viewRoot object on start and plays the configured sound effect whenever
 * PlayEffect is called.
 */
using UnityEngine;
using DG.Tweening;
public class SoundEffectItem : MonoBehaviour
{
    public Transform viewRoot;
    public string soundEffect = "EatItem";
    void Start()
    {
        if (viewRoot != null) viewRoot.gameObject.SetActive(false);
    }

    public void PlayEffect()
    {
        SoundSetting.PlaySound(soundEffect);
    }
}
