/*
 * Plays the level-finish animation: the player goes onto the finish sorting layer and tweens into
 * hidePivot's position and scale, a particle effect starts after effectDelay, and the action runs
 * once the tween and the effect duration have both elapsed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class FinishItem : MonoBehaviour
{
    public Transform hidePivot;
    public float effectDelay;
    public ParticleSystem effect;
    public float positionTweenDuration = .5f;
    public string finishItemLayerName = "Bg";
    public string soundEffect = "ho-ho-ho-merry-christmas";
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayAni(BeltPlayer player,System.Action action)
    {
        player.beltFollowItem.ChangePivotType(BeltFollowItem.PivotType.MiddleCenter);
        player.SetSortingLayer(finishItemLayerName);
        player.beltFollowItem.SetPivotType(BeltFollowItem.PivotType.MiddleCenter);
        player.transform.DOMove(hidePivot.position,positionTweenDuration);
        player.transform.DOScale(hidePivot.localScale, positionTweenDuration);
        DOVirtual.DelayedCall(effectDelay, PlayEffect);
        // E.g. a 0.5 s tween and a 2 s effect duration run the action after 2.5 s, whatever
        // effectDelay is.
        DOVirtual.DelayedCall(positionTweenDuration + effect.duration,() =>
        {
            action.Invoke();
        });
        SoundSetting.PlaySound(soundEffect);
    }

    void PlayEffect()
    {
        effect.Play();
    }
}
