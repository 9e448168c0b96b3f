/*
 * Drives the belt-riding player. It rides a BeltFollowItem until JumpItem launches it along its
 * local up axis. Each frame it moves in a straight line toward a far target, it spins by
 * rotationAngle after rotationDelay, and it lands when it enters a trigger that belongs to a
 * BeltMover. OnTriggerEnter also handles pickups, death, checkpoints, the finish and sound items
 * in a fixed order, calling back into InGameRule. currentState holds the phase, GetExData and
 * SetExData carry it through prefab data, and LoadData applies a skin.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using GameDataEditor;

public class BeltPlayer : EasyPrefabExData 
{
    //TestPart
    public bool showDebug;
    public bool forceDegree;
    public bool inRotating;

    //此时该角色 不能动弹
    private bool forbidenMoveWhileRotating;

    [SerializeField]
    private GDEPlayerData playerData;

    /// <summary>
    /// JumpItem uses InJumppingDelay for the gap before JumpWithoutCheck runs. Death and Finish
    /// make JumpItem and OnTriggerEnter ignore any further input.
    /// </summary>
    public enum PlayerState
    {
        InitStatic , 
        InitInBelt , 
        InBelt ,
        InJumpping ,
        InJumppingDelay,
        Death , 
        Finish,
    }
    public PlayerState currentState;
    //当前所处的 belt
    public BeltFollowItem beltFollowItem;
    [ReadOnly]
    [SerializeField]
    private BeltFollowItem.PivotType targetMovePivot;
    /// <summary>
    /// When set, jump movement uses unscaled time and the rotation tween ignores time scale.
    /// Landing on a different belt then also plays preivewAdditionJumpEndSound.
    /// </summary>
    public bool ignoreTimeScale;
    public bool usePivotRotation = false;
    public ParticleSystem rotationParticle;

    public string skinChangeSoundEffect;
    public ParticleSystem skinChangeEffect;


    public bool inScreenNow = true;


    public ItemFlash itemFlash;
    public SpriteRenderer rotationEffectRenderer;


    /// <summary>
    /// 移动设置 
    /// </summary>
    public Vector3 startJumpPosiiton = Vector3.zero;
    public Vector3 targetJumpPosiiton = Vector3.zero;

    public float jumpMoveSpeed = 1f;

    public string jumpSoundEffect = "jump";
    public string preivewAdditionJumpEndSound = "jumpEnd";
    /// <summary>
    /// The jump target lies this many units from the start position along transform.up.
    /// </summary>
    private float maxJumpDistance = 100;
    public float rotationDelay = 0.5f;
    public float rotationDuration = 0.5f;
    public DG.Tweening.Ease rotationEaseType = Ease.Linear;
    public float rotationAngle = 180;
    public float rotationParticleDelay = 0.5f;

    public UnityEvent beginRotationEvent = new UnityEvent();
    public UnityEvent endRotationEvent = new UnityEvent();

    public float flashDuration = 5f;

    /// <summary>
    /// Unit vector from the jump start to the target, which equals the up axis at jump time. It is
    /// zero while both positions are still Vector3.zero.
    /// </summary>
    public Vector3 jumpDirection
    {
        get
        {
            return (targetJumpPosiiton - startJumpPosiiton).normalized;
        }
    }
    public bool inJumpingMove
    {
        get
        {
            return currentState == PlayerState.InJumpping;
        }
    }
    public bool inFlashing
    {
        get
        {
            return itemFlash.inFlashing;
        }
    }
    [ContextMenu("StartFlash")]
    public void StartFlash()
    {
        itemFlash.StartFlash(this.flashDuration);
    }
    public void StopFlash()
    {
        itemFlash.StopFlash();
    }

    public void LoadNowData(bool playChangeEffect = false)
    {
        LoadData(Main.Sington().nowPlayerData , playChangeEffect);
    }
    public void LoadData(GDEPlayerData data , bool playChangeEffect = false )
    {
        this.playerData = data;
        this.beltFollowItem.LoadSkin( data.resource);
        // The rotation effect sprite is loaded from Resources at the skin icon path plus "_1",
        // e.g. icon "skinA" loads "skinA_1".
        rotationEffectRenderer.sprite = Resources.Load<Sprite>(data.icon + "_1");
        if ( playChangeEffect )
        {
            SoundSetting.PlaySound(skinChangeSoundEffect);
            if ( skinChangeEffect != null)
            {
                skinChangeEffect.Play();
            }
        }
    }

    public override void GetExData()
    {
        base.GetExData();
        // Stored under the key "currentState". SetExData looks for the same name, so the two
        // strings must match.
        this.RegisterValue<PlayerState>(currentState , "currentState");
    }
    public override void SetExData(List< EasyPrefabsStringData> list )
    {
        base.SetExData(list);
        for ( int i = 0 ; i < list.Count; i++ )
        {
            if ( list[i].Name == "currentState" )
            {
                this.currentState = GetEnumValue<PlayerState>(list[i].value);
                break;
            }
        }
    }
    /// <summary>
    /// During a jump the rotation particle is moved to the player's parent. Reparenting it here
    /// brings it back under the player if the player is disabled mid-jump.
    /// </summary>
    void OnDisable()
    {
        if ( rotationParticle )
            rotationParticle.transform.SetParent(this.transform);
    }


    void Start () 
    {
        targetMovePivot = beltFollowItem.pivotType;
        LoadNowData();
    }

    void Update()
    {
        if ( inJumpingMove )
        {
            if ( ( inRotating == false || forbidenMoveWhileRotating == false) )
            {
                // Step length is speed times frame time, e.g. jumpMoveSpeed 1 with a 0.02 s frame
                // moves 0.02 units toward the target.
                transform.position = Vector3.MoveTowards(this.transform.position, targetJumpPosiiton , this.jumpMoveSpeed * ( ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime ));
            }
        }
        // The particle is not a child during a jump, so it is moved to the player's position by
        // hand.
        if ( rotationParticle && this.inJumpingMove )
        {
            rotationParticle.transform.position = transform.position;
        }
    }

    /// <summary>
    /// Refuses to jump after finish or death, and while a jump is pending or underway. The state
    /// becomes InJumppingDelay at once, so repeated taps during the delay are ignored.
    /// </summary>
    public void JumpItem()
    {
        if ( currentState == PlayerState.Finish || currentState == PlayerState.Death )
        {
            return;
        }
        if ( inJumpingMove || currentState == PlayerState.InJumppingDelay )
        {
            Debug.Log("in jumping " + Time.time, this.gameObject) ;
            return;
        }
        SoundSetting.PlaySound(jumpSoundEffect);
        if ( rotationParticle )
            rotationParticle.transform.parent = this.transform.parent;
        currentState = PlayerState.InJumppingDelay;

        float delay = 0;
        // times counts whole quarter turns in the z angle. A remainder above 1 degree means the
        // player is off-axis: z = 92 gives times 1 and remainder 2, so it waits; z = 90.5 does not
        // wait; z = 359.5 gives times 3 and remainder 89.5, so it also waits. The 0.1 s wait only
        // applies when forceDegree is on.
        int times = (int)(transform.eulerAngles.z / 90);
        if ( Mathf.Abs(transform.eulerAngles.z - times * 90) > 1 )
        {
            delay = 0.1f;
        }
        if ( delay > 0 && forceDegree )
        {
            DOVirtual.DelayedCall(delay, JumpWithoutCheck);
        }
        else
        {
            JumpWithoutCheck();
        }
    }

    /// <summary>
    /// Records the start point and aims the target along the current up axis before any snapping.
    /// The target therefore follows the unsnapped axis, even though the rotation is then snapped to
    /// 90-degree steps when forceDegree is set.
    /// </summary>
    public void JumpWithoutCheck()
    {
        currentState = PlayerState.InJumpping;

        startJumpPosiiton = transform.position;
        targetJumpPosiiton = startJumpPosiiton + transform.up * maxJumpDistance;
        if ( !usePivotRotation )
        {
            beltFollowItem.ChangePivotType(BeltFollowItem.PivotType.MiddleCenter);
        }
        if ( showDebug )
        {
            Debug.DrawLine(startJumpPosiiton, targetJumpPosiiton, Color.red, 3);
        }
        if ( this.forceDegree )
        {
            SnapTransformValue.SnapLocalRotation(transform, Vector3.one * 90);
        }
        beltFollowItem.RemoveFormBelt();
        // Tagging these delayed calls with this gameObject lets DOTween.Kill in
        // EndNewRotationTween cancel a rotation or particle start that has not begun yet when the
        // player lands early.
        DOVirtual.DelayedCall(rotationDelay, BeginNewRotationTween).SetId(this.gameObject);
        if ( rotationParticle != null )
        {
            DOVirtual.DelayedCall(rotationDelay + rotationParticleDelay, rotationParticle.Play).SetId(this.gameObject);
        }
    }
    public void BeginNewRotationTween()
    {
        inRotating = true;
        // Adds rotationAngle degrees around the local z axis over rotationDuration. Completion
        // calls EndNewRotationTween.
        this.transform.DORotate(Vector3.forward * rotationAngle, this.rotationDuration, RotateMode.LocalAxisAdd).SetEase(rotationEaseType).OnComplete(EndNewRotationTween).SetUpdate(ignoreTimeScale).SetId(this.gameObject);
        beginRotationEvent.Invoke();
    }
    /// <summary>
    /// Runs on tween completion and also on landing or death. It first kills every tween and
    /// delayed call tagged with this gameObject. endRotationEvent fires and the particle is stopped
    /// only if a rotation had started, while the pivot is restored either way.
    /// </summary>
    public void EndNewRotationTween()
    {
        DOTween.Kill(this.gameObject);
        if ( inRotating == true )
        {
            inRotating = false;
            endRotationEvent.Invoke();
            if (rotationParticle )
            {
                rotationParticle.transform.SetParent(this.transform);
                rotationParticle.Stop();
            }
        }
        if ( !usePivotRotation )
        {
            beltFollowItem.ChangePivotType(targetMovePivot);
        }
    }

    /// <summary>
    /// Checks run in priority order, and most of them return early: an enabled EatItem, then a
    /// DeathItem unless flashing, then a SavemeCheckPoint, then a FinishItem. A belt contact does
    /// not return, so the sound item check after it still runs.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if ( currentState == PlayerState.Finish || currentState == PlayerState.Death )
        {
            return;
        }
        if ( showDebug )
        {
            Debug.LogError("other " + other.gameObject.name + " position " + transform.position + " pivot  " + beltFollowItem.pivotType + " > Time " + Time.unscaledTime, other.gameObject);
        }

        EatItem eatItem = other.GetComponentInParent<EatItem>();
        if ( eatItem != null && eatItem.enabled == true)
        {
            InGameRule.Instance.ui.AddEatItem();
            eatItem.PlayEatEffect();
            if ( eatItem.checkPoint != null )
            {
                // A pickup that carries a checkpoint also records the player's state on the
                // current level.
                InGameRule.Instance.currentLevel.CachePlayerState(eatItem.checkPoint , this);
            }
            return;
        }
        // While flashing, as after a checkpoint restore, death items are ignored and the contact
        // falls through to the later checks.
        if ( inFlashing == false )
        {
            DeathItem deathItem = other.GetComponentInParent<DeathItem>();
            if ( deathItem != null )
            {
                Debug.LogError("DeathItem " + deathItem.gameObject.name + " > " + Time.unscaledTime , deathItem.gameObject);
                //如果当前位于运动过程中的情况下 被 弹出去 , 那么似乎要收手了 ...
                this.EndNewRotationTween();
                bool hasSound = deathItem.PlaySoundEffect();
                InGameRule.Instance.LevelFail(hasSound);
                beltFollowItem.RemoveFormBelt();
                return;
            }
        }
        SavemeCheckPoint savePoint = other.GetComponentInParent<SavemeCheckPoint>();
        if (savePoint != null)
        {
            InGameRule.Instance.currentLevel.CachePlayerState(savePoint , this);
            return;
        }

        //胜利的点?
        FinishItem finishItem = other.GetComponentInParent<FinishItem>();
        if ( finishItem != null )
        {
            beltFollowItem.RemoveFormBelt();
            currentState = PlayerState.Finish;
            finishItem.PlayAni(this , InGameRule.Instance.LevelComplete);
            this.StopFlash();
            return;
        }
        // Gathers every BeltMover on the collider or its parents and picks the one nearest the
        // player's current position.
        List< BeltMover > nearstMoveList = new List< BeltMover >();
        nearstMoveList.AddRange(other.GetComponentsInParent<BeltMover>());
        if ( nearstMoveList.Count > 0 )
        {
            Vector3 oldPosition = this.transform.position;
            Vector3 position = Vector3.zero;
            BeltMover tempBelt = BeltMover.GetNearstBelt( nearstMoveList , oldPosition );

            BeltMover nowMover = beltFollowItem.nowMover;
            // A different belt: the player leaves the old belt, if any, and is placed on the new
            // one at the position SetIntoBelt returns.
            if ( nowMover != tempBelt )
            {
                if ( this.ignoreTimeScale )
                {
                    SoundSetting.PlaySound(preivewAdditionJumpEndSound);
                }
                if ( nowMover != null )
                {
                    beltFollowItem.RemoveFormBelt();
                }
                position = beltFollowItem.SetIntoBelt(tempBelt);
                Debug.DrawLine(oldPosition, position, Color.yellow , 5);
                if ( showDebug )
                {
                    Debug.LogError("oldBelt " + (nowMover == null ? "null old belt " : nowMover.movePathSpline.gameObject.name) + "oldPosition : " + oldPosition + "newPosiiton : " + position + " > Time " + Time.unscaledTime);
                }
            }
            else
            {
                // Same belt: the code looks one follower width ahead along the spline. add is
                // width divided by spline length, times the direction sign, e.g. width 0.5 on a
                // spline of length 10 moving forward gives 0.05. The spline's up at that point is
                // compared with the player's up to find an inner corner.
                float add = beltFollowItem.width / beltFollowItem.nowMover.movePathSpline.Length * beltFollowItem.nowMover.moveDrectionSign;
                Vector3 upDirection = nowMover.GetUpDirection(beltFollowItem.nowTf + add);
                float angle = LineMathf.GetAngle(nowMover.movePathSpline.transform.up , this.transform.up , upDirection);
                if ( showDebug )
                {
                    Debug.LogError("New Belt Angle Offset " + angle + " now tf " + beltFollowItem.nowTf + " targetTf " + (beltFollowItem.nowTf + add) + "old Up " + this.transform.up + " target UP " + upDirection + " -> Time " + Time.time , this.gameObject);
                }

                if ( nowMover.IsInnererCorner(angle ))       //新的 贴合方向 是向内凹陷!!!
                {
                    if ( showDebug )
                    {
                        Debug.LogError("New Belt Addition Offset " + add + " > " + Time.time , other.gameObject);
                    }
                    // add is multiplied by the direction sign again, which cancels the sign
                    // already in add when that sign is ±1.
                    nowMover.MoveItemPosition(this.beltFollowItem , add * beltFollowItem.nowMover.moveDrectionSign);
                }
            }

            // Any belt contact ends the rotation and sets InBelt, even in the middle of a spin.
            this.EndNewRotationTween();
            currentState = PlayerState.InBelt;
        }
        SoundEffectItem soundEffect = other.GetComponentInParent<SoundEffectItem>();
        if ( soundEffect != null && soundEffect.enabled == true )
        {
            soundEffect.PlayEffect();
            return;
        }
    }
    public void SetSortingLayer( string layerName)
    {
        // Every renderer under the player, including inactive ones, gets the new sorting layer.
        Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
        for ( int i = 0 ; i < renderers.Length ; i++ )
        {
            renderers[i].sortingLayerName = layerName;
        }
    }

}
