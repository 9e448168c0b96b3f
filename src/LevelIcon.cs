/*
 * Shows one level button on the level-select screen. FreshData stores a level record, and
 * FreshLevelState derives the level number from its key, toggles the reward widgets and switches
 * between locked and unlocked visuals. Unlocked icons light one star per earned medal. Clicking an
 * unlocked icon sets Main's current level and loads the in-game scene.
 */
using UnityEngine;
using System.Collections.Generic;

using TelvaVik;
using UnityEngine.UI;


using DarkTonic.MasterAudio;

using GameDataEditor;

public class LevelIcon : MonoBehaviour
{

    public Text levelText;
    public UnlockTypePanel unlockTypePanel;
    public GameObject lockimage;
    public int level;

    public int starCount;

    public bool islock;

    public GameObject starImage;
    public Image[] starImages;

    public GameObject itemLayoutRoot;
    public GameObject rewardAvaliableFlag;

    public GDELevelDataData data;

    public bool hideTextInlock = true;

    public List<ItemsLayout> itemLayout = new List<ItemsLayout>();

    public List<GameObject> unlockedStateItems = new List<GameObject>();
    public List<GameObject> lockedStateItems = new List<GameObject>();

    #region 刷新状态
    public void FreshData(GDELevelDataData levelData)
    {
        data = levelData;
        FreshLevelState();
    }

    [ContextMenu("FreshLevelState")]
    void FreshLevelState()
    {
        // The reward layout shows while rewards exist and are unclaimed; the available flag also
        // needs the level to be complete.
        UnlockTypePanel.ToggleOjectActive(itemLayoutRoot, data.levelRewardItems.Count > 0 && !data.hadRewarded);
        UnlockTypePanel.ToggleOjectActive(rewardAvaliableFlag, data.isComplete && !data.hadRewarded && data.levelRewardItems.Count > 0);

        if (data.levelRewardItems.Count > 0)
        {
            ItemsLayout.SetItemLayout<ItemsLayout>(itemLayout, data.levelRewardItems);
        }

        // Keys must follow Main.GetLevelKey's form: "level12" loses its five-letter prefix and
        // parses to 12. Any other suffix makes int.Parse throw.
        level = int.Parse(data.Key.Remove(0, "level".Length));
        if (!data.isunlock)
        {
            SetLock();
        }
        else
        {
            SetUnLock();
        }
        UnlockTypePanel.ToggleOjectActive(unlockedStateItems, data.isunlock);
        UnlockTypePanel.ToggleOjectActive(lockedStateItems, !data.isunlock);
        levelText.text = level.ToString();
    }

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "SetUnChoosed");

    }

    public void SetLock()
    {
        islock = true;
        if (hideTextInlock)
        {
            levelText.enabled = !islock;
        }
        lockimage.SetActive(true);
        // Scaling to zero hides the star row without deactivating it; SetUnLock restores scale
        // one.
        starImage.transform.localScale = Vector3.zero;
    }

    [ContextMenu("SetUnLock")]
    public void SetUnLock()
    {

        // In the editor, unlocking through the context menu also writes the unlocked flag into the
        // record.
        if (Application.isEditor)
        {
            data.isunlock = true;
        }
        islock = false;
        if (hideTextInlock)
        {
            levelText.enabled = !islock;
        }
        lockimage.SetActive(false);

        starImage.transform.localScale = Vector3.one;

        // Lights nowMedal stars from the left: with nowMedal 2 and three images, indexes 0 and 1
        // show and index 2 hides.
        for (var i = 0; i < starImages.Length; i++)
        {
            if (i < data.nowMedal)
            {
                starImages[i].gameObject.SetActive(true);
            }
            else
            {
                starImages[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 各种状态，各种事件处理

    public void OnClick()
    {
        MasterAudio.PlaySound("Menu_Click01");
        if (!islock)
        {
            Main.Sington().GetUserData().nowlevel = level;
            Loading.LoadIngameScene(true);
        }
    }

    #endregion
}
