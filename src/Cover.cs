/*
 * Sets up the cover scene. It makes sure the Main singleton exists, then after half a second loads
 * and shows a preview belt level and sorts renderers twice: once immediately and once 0.1 seconds
 * later. Play picks the next target level and loads the in-game scene.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

using TelvaVik;

public class Cover : MonoBehaviour
{
    public BeltLevel coverBeltLevel;

    public SetSortingLayerAndOrder setSortingLayer;

    /// <summary>
    /// Cleared by the first preview load, so later calls reload only the player's data instead of
    /// rebuilding the level.
    /// </summary>
    bool needCreate = true;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        Main.Sington();

        DOVirtual.DelayedCall(0.5f, () =>
        {
            CreatePreviewLevel();
        });

    }

    void CreatePreviewLevel()
    {
        if (coverBeltLevel != null)
        {
            if (needCreate)
            {
                needCreate = false;
                coverBeltLevel.LoadLevel();
                coverBeltLevel.ToggleBelt(true);
                coverBeltLevel.SetInstanceFlag();
            }
            else if (coverBeltLevel.player)
                coverBeltLevel.player.LoadNowData(false);
            else
                Debug.LogError(" player is null");
        }

        SetSortOder();

        // The second pass 0.1 seconds later also sorts renderers the first pass did not catch.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            SetSortOder();
        });
    }

    void SetSortOder()
    {
        if (setSortingLayer != null)
        {
            setSortingLayer.GetRendererList();
            setSortingLayer.SetSameSortingLayer();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 点击事件

    public void Play()
    {
        Main.Sington().GetUserData().nowlevel = LevelSelect.GetTargetPlayNext();
        Loading.LoadIngameScene(false);

    }

    #endregion

}
