/*
 * Shows a message that fades in from transparent after a delay, then ping-pongs its alpha for
 * looptimes loops of rate seconds each.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BigInfoBar : MonoBehaviour
{
    public Text text;
    
    // Use this for initialization
    void Start()
    {
        
    }

    public void ShowInfo(string info, int looptimes,Color color, float delay, float rate = .5f)
    {
        color.a = 0;
        text.color = color;
        text.text = info;
        text.DOFade(1,rate).SetEase(Ease.Linear).SetLoops(looptimes, LoopType.Yoyo).SetDelay(delay);
    }
}
