/*
 * Sets up and runs one belt level. LoadLevel loads the prefab, collects the player, movers, wheels
 * and followers under it, can store an initial checkpoint, places everything on belts and leaves
 * the belts switched off. Placement waits until every mover's spline has control points: if one is
 * empty, Update keeps retrying. Checkpoints store the player's pose and state through
 * CachePlayerState, and UseCheckPointState puts the player back from the last stored one and
 * restarts the belts.
 */
using UnityEngine;
using System.Collections.Generic;


public class BeltLevel : MonoBehaviour 
{
    [Header("Level Infos")]
    public EasyPrefabNode prefabLoader;
    public SavemeCheckPoint lastCheckPoint;
    public bool initPlayerCheckPoint;
    public BeltPlayer player;

    public bool hasSetBelt ;
    [Header("Level Area Limit Preview")]
    public bool drawPreviewGrid = true;
    public int maxHorizontalSize = 20;
    public int maxVerticalSize = 10;
    public List<BeltMover> moverList = new List<BeltMover>();
    public List<WheelRotation> wheelRotations = new List<WheelRotation>();
    public List<BeltFollowItem> followItems = new List<BeltFollowItem>();
    /// <summary>
    /// Countdown before Update retries SetBelt. SetBelt resets it to 0.1 whenever a spline is still
    /// empty, so retries happen roughly every 0.1 seconds until all splines are filled.
    /// </summary>
    private float checkDelay = 0.1f;


    void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
    {
        if ( !hasSetBelt )
        {
            if ( checkDelay > 0 )
            {
                checkDelay -= Time.deltaTime;
            }
            else
            {
                SetBelt();
            }
        }
    }

    public void JumpItem()
    {
        if ( player == null )
        {
            return;
        }
        else
        {
            player.JumpItem();
        }
    }

    /// <summary>
    /// Order matters here. The asset must exist before the component lookups, and the initial
    /// checkpoint reads the player's pose before SetBelt moves the player onto a belt. The belts
    /// end disabled until ToggleBelt(true) is called.
    /// </summary>
    public void LoadLevel()
    {
        prefabLoader.LoadAsset();

        player = prefabLoader.GetComponentInChildren<BeltPlayer>();
        moverList.Clear();
        moverList.AddRange(prefabLoader.GetComponentsInChildren<BeltMover>());
        wheelRotations.Clear();
        wheelRotations.AddRange(prefabLoader.GetComponentsInChildren<WheelRotation>() );

        followItems.Clear();
        followItems.AddRange(prefabLoader.GetComponentsInChildren<BeltFollowItem>());

        if ( initPlayerCheckPoint )
        {
            //这玩意儿可以用来在关卡出错后用于恢复状态
            SavemeCheckPoint checkPoint = new GameObject(this.gameObject.name + "_InitPlayerCheckPoint").AddComponent<SavemeCheckPoint>();
            checkPoint.transform.parent = this.transform;
            CachePlayerState(checkPoint, player);
        }

        SetBelt();
        ToggleBelt(false);
    }
    /// <summary>
    /// Refreshes each spline and stops at the first one with zero control points, leaving
    /// hasSetBelt false so Update calls this again after checkDelay runs out.
    /// </summary>
    private void SetBelt()
    {
        for ( int i = 0 ; i < moverList.Count ; i++ )
        {
            CurvySplineAdapter.ForceRefresh(moverList[i].movePathSpline);
            if ( moverList[i].movePathSpline.ControlPointCount == 0 )
            {
                Debug.LogError(moverList[i].gameObject.name + " -> Empty Point " + Time.time, moverList[i].gameObject);
                checkDelay = 0.1f;
                return;
            }
        }

        hasSetBelt = true;
        // The player's follower is taken out of followItems so the loop below does not place it a
        // second time. It is attached to a belt only when the player does not start in InitStatic.
        followItems.Remove(player.beltFollowItem);
        if ( player.currentState != BeltPlayer.PlayerState.InitStatic )
        {
            player.beltFollowItem.Init();
            player.beltFollowItem.SetToNearstBelt(moverList);
            player.currentState = BeltPlayer.PlayerState.InBelt;
        }
        for ( int i = 0 ; i < followItems.Count; i++ )
        {
            followItems[i].Init();
            followItems[i].SetToNearstBelt(moverList);
        }
    }

    public void ToggleBelt(bool enable)
    {
        BeltConfig.Instance.ToggleBelt(enable);
        for ( int i = 0 ; i < moverList.Count ; i++ )
        {
            moverList[i].enabled = enable;
        }
        for ( int i = 0 ; i < wheelRotations.Count ; i++ )
        {
            wheelRotations[i].enabled = enable;
        }
    }
    public void SetInstanceFlag()
    {
        BeltRectMaker[] makerList = prefabLoader.GetComponentsInChildren<BeltRectMaker>();
        for ( int i = 0 ; i < makerList.Length ; i++ )
        {
            makerList[i].SetInstanceFlag();
        }
        if ( player != null )
        {
            player.ignoreTimeScale = true;
        }
    }



    /// <summary>
    /// Only this level's player is recorded. A player still in InJumppingDelay is stored as InBelt,
    /// because the jump has not left the belt yet.
    /// </summary>
    public void CachePlayerState(SavemeCheckPoint checkPoint, BeltPlayer _player)
    {
        if ( _player != this.player )
        {
            return;
        }
        lastCheckPoint = checkPoint;
        if ( player.currentState == BeltPlayer.PlayerState.InJumppingDelay )
        {
            checkPoint.cacheState = BeltPlayer.PlayerState.InBelt;
        }
        else
        {
            checkPoint.cacheState = player.currentState;
        }
        // For a jump in progress, the stored pose is the jump's start point, and the rotation
        // looks along the player's forward with the jump direction as up. Restoring it therefore
        // puts the player back where the jump began.
        if ( checkPoint.cacheState == BeltPlayer.PlayerState.InJumpping )
        {
            checkPoint.cachePosition = player.startJumpPosiiton;
            checkPoint.cacheRotation = Quaternion.LookRotation(player.transform.forward , player.jumpDirection).eulerAngles ;
        }
        else if ( checkPoint.cacheState == BeltPlayer.PlayerState.InBelt ) 
        { 
            checkPoint.cachePosition = player.transform.position;
            checkPoint.cacheRotation = player.transform.rotation.eulerAngles;
        }
        else
        {
            checkPoint.cachePosition = player.transform.position;
            checkPoint.cacheRotation = player.transform.rotation.eulerAngles;
        }
        
    }
    /// <summary>
    /// Restores position, rotation and state from lastCheckPoint. Any state other than InitStatic
    /// is reattached to the nearest belt and forced to InBelt. The belts are then enabled, and the
    /// player starts flashing.
    /// </summary>
    public void UseCheckPointState()
    {
        Debug.LogError("UseCheckPointState  " + Time.time, lastCheckPoint.gameObject) ;
        SavemeCheckPoint checkPoint = this.lastCheckPoint;

        player.transform.position = checkPoint.cachePosition;
        player.transform.rotation = Quaternion.Euler(checkPoint.cacheRotation);
        player.currentState = checkPoint.cacheState;
        if ( player.currentState != BeltPlayer.PlayerState.InitStatic )
        {
            player.beltFollowItem.SetToNearstBelt(moverList);
            player.currentState = BeltPlayer.PlayerState.InBelt;
        }
        ToggleBelt(true);
        player.StartFlash();
    }
}
