/*
 * Counts distinct completed level ids in PlayerPrefs and decides whether the rate prompt may
 * appear by comparing them with a snapshot taken the last time the prompt was shown. A persistent
 * singleton keeps the id lists, a shown-count limit and a per-completion close callback.
 * CompleteLevelWithoutDialog records the id and recomputes canShowDialgoNow. Either
 * ShowRatemeDialogWithCheck right after completion or OnLevelWasLoaded on the next scene then
 * reads that flag. Every path ends in OnRatemeDialogClose, which runs the stored callback at most
 * once.
 */
#pragma warning disable CS1591
#pragma warning disable CS0168 // Variable is declared but never used

using PromotSystem;

using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

///<summary>
///提供Rateme呼叫Dialog的方式
///可以設定Rateme兩次提示之間的關卡間隔
///可以設定Rateme跳出總共最多次數 -> 考量玩家體驗
///由集中式管理，由RatemeLevelHanlde.CompleteLevel()呼叫
/// </summary>
public class RatemeLevelHandler : MonoBehaviour {

    /// <summary>
    /// The int key counts prompts shown; the two string keys hold comma-joined id lists written by
    /// List2String, one for the ids seen when the prompt last appeared and one for every completed
    /// id.
    /// </summary>
    public const string nowShowRatemeCountPrefsKey = "Rateme_nowShowRateme";
    public const string preLevelPrefsKey = "Rateme_preLevel";
    public const string nowLevelPrefsKey = "Rateme_nowLevel";

    /// <summary>
    /// 重新設定當前的PlayerPrefs值，起始為0關
    /// </summary>
    public bool countLevelOnlyCurrentPlay;

    /// <summary>
    /// With interval 3 and two ids in the snapshot, the prompt qualifies once five distinct ids are
    /// completed.
    /// </summary>
    public int showRatemeLevelInterval = 3;  //每隔幾個關卡要跳出一次提示
    /// <summary>
    /// When non-empty, this replaces the interval rule while the counts differ; with {2,5}, only
    /// exactly the 2nd and 5th distinct completions qualify.
    /// </summary>
    public List<int> customRatemeLevelCount = new List<int>();
    public int showRatemeCountLimit = 2;    //跳出提示次數的限制
    public bool countLimitOnlyCurrentPlay = true;    //跳出提示次數的限制是否只記錄當前遊玩時次數

    /// <summary>
    /// Both lists are overwritten from PlayerPrefs on every CheckLevelTrigger, so inspector
    /// contents do not survive it.
    /// </summary>
    public List<string> preLevelIds = new List<string>();
    public List<string> nowLevelIds = new List<string>();

    public bool hasTwoLevel = true;
    public bool onlyShowDiaglogAfterGameCompleteMenu = true;

    /// <summary>
    /// 流程變化,因為show dialog 是等待 CompleteMenu 完成才進行
    /// 如果 dialog 有出來前切換場景，把dialog 刪除
    /// </summary>
    private bool canShowDialgoNow;
    /// <summary>
    /// Set by a scene load and cleared by each completion; while set, a pending check closes
    /// instead of showing.
    /// </summary>
    private bool sceneChangeFlagWhileDelay;

    /// <summary>
    /// 此次的Dialog關閉後要呼叫的function
    /// </summary>
    UnityEngine.Events.UnityAction onCloseCallBack;

    #region  Singleton
    private static RatemeLevelHandler instance = null;

    public static RatemeLevelHandler Instance {
        get { return GetInstance(); }
    }

    /// <summary>
    /// 不會實體化的Instance
    /// </summary>
    /// <value>The un safe instance.</value>
    public static RatemeLevelHandler UnSafeInstance {
        get { return instance; }
    }

    public static RatemeLevelHandler GetInstance() {
        if (null == instance) {
            // Loads a prefab from Resources whose name is the type's full name; Awake runs during
            // Instantiate and already registers the copy as the instance.
            RatemeLevelHandler m_prefab = Resources.Load<RatemeLevelHandler>(typeof(RatemeLevelHandler).ToString());
            instance = Instantiate(m_prefab);
            instance.name = typeof(RatemeLevelHandler).Name;
            return instance;
        }

        return instance;
    }
    #endregion

    #region Unity Function
    void Awake() {
        // The first copy becomes the singleton and survives scene loads; any later copy destroys
        // itself.
        if (null == instance || this == instance) {
            instance = this;
            DontDestroyOnLoad(gameObject);

            // Copying the stored ids into the snapshot means only levels finished after this
            // launch count toward the interval.
            if (countLevelOnlyCurrentPlay) {
                UpdatePreLevel();
            }

            if (countLimitOnlyCurrentPlay) {
                // Zeroing the count makes showRatemeCountLimit apply per launch rather than for
                // the install.
                PlayerPrefs.SetInt(nowShowRatemeCountPrefsKey, 0);
                Debug.Log("Rest Reteme Count Limit : " + PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey, 0));
            }

            //移到awake先確認是否不需要再出提示了
            CheckLevelTrigger();
            return;
        }
        Destroy(this.gameObject);
        return;
    }

    // Use this for initialization
    void Start() {
    }
    #endregion

    #region Public Function

    /// <summary>
    /// 完成關卡，可以在完成關卡的function呼叫
    /// 內部有會記錄過去玩的關卡與紀錄提示過的關卡
    /// 會回傳目前是否該要有提示
    /// 已經有ID就略過，回傳當前狀態
    /// </summary>
    /// <param name="levelId">Level identifier.</param>
    public void CompleteLevel(string levelId, UnityEngine.Events.UnityAction callBack = null) {

        CompleteLevelWithoutDialog(levelId);

        // Stored so OnRatemeDialogClose can run it; both branches below either show the dialog or
        // close at once.
        onCloseCallBack = callBack;

        //將callback存著，等到以後GameEndMenu顯示後再檢查是否要show dialog

        if (onlyShowDiaglogAfterGameCompleteMenu) {
            ShowRatemeDialogWithCheck(callBack);
        } else {
            // In this mode the callback runs now and the prompt waits for OnLevelWasLoaded.
            OnRatemeDialogClose();
        }
    }

    public void CompleteLevelWithoutDialog(string levelId) {
        sceneChangeFlagWhileDelay = false;

        // A replayed id is neither counted nor rechecked, so canShowDialgoNow keeps its earlier
        // value.
        if (!nowLevelIds.Contains(levelId)) {
            nowLevelIds.Add(levelId);

            PlayerPrefs.SetString(nowLevelPrefsKey, RatemeLevelHandler.List2String(nowLevelIds));
            CheckLevelTrigger();
            return;
        }
        Debug.Log(" Already have target ID : " + levelId);
        return;

    }

    [ContextMenu("CheckLevelTrigger")]
    void CheckLevelTrigger() {
        // Reloading from PlayerPrefs keeps the in-memory lists equal to what is stored.
        RatemeLevelHandler.String2List(ref nowLevelIds, PlayerPrefs.GetString(nowLevelPrefsKey, string.Empty));
        RatemeLevelHandler.String2List(ref preLevelIds, PlayerPrefs.GetString(preLevelPrefsKey, string.Empty));

        Debug.Log(
            "now Ids (" + RatemeLevelHandler.List2String(nowLevelIds) +
            " ) --> Old ids ( " + RatemeLevelHandler.List2String(preLevelIds) +
            " ) + current Limit : " + PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey, 0) + " --> Limit In :" + showRatemeCountLimit
        );
        Debug.Log("Is Diable : " + SDKManager.Instance().IsRatemeDisabled());
        // All three conditions must hold: the level rule, the count below its limit and the SDK
        // check.
        if (CheckIfLevelCount() &&
            PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey, 0) < showRatemeCountLimit &&
            !SDKManager.Instance().IsRatemeDisabled()) {
            canShowDialgoNow = true;
        } else {
            canShowDialgoNow = false;
        }
    }

    /// <summary>
    /// 檢查是否可以提示評價
    /// /2018/8/1 多判斷currentRatemeLevelLimit
    /// </summary>
    /// <returns><c>true</c>, if level was checked, <c>false</c> otherwise.</returns>
    public bool CheckIfLevelCount() {
        if (customRatemeLevelCount.Count > 0 && preLevelIds.Count != nowLevelIds.Count) {
            return customRatemeLevelCount.Contains(nowLevelIds.Count);
        }

        // Example: snapshot 2, interval 3, current 5 gives 5 >= 5, true; right after a prompt the
        // snapshot equals the current list, so this is false for any positive interval.
        return nowLevelIds.Count >= preLevelIds.Count + showRatemeLevelInterval;
    }

    /// <summary>
    /// 紀錄出Rateme時的關卡Prefs
    /// </summary>
    public void UpdatePreLevel() {
        PlayerPrefs.SetString(preLevelPrefsKey, PlayerPrefs.GetString(nowLevelPrefsKey, string.Empty));
    }

    /// <summary>
    /// 寫入提示次數
    /// </summary>
    public void AddShowRateMe() {
        PlayerPrefs.SetInt(nowShowRatemeCountPrefsKey, PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey, 0) + 1);
    }

    /// <summary>
    /// 顯示評價Dialog
    /// </summary>
    public void ShowRatemeDialog() {
        // Bookkeeping runs as soon as the dialog opens, whatever the answer; its recheck normally
        // sets canShowDialgoNow to false.
        OnShowRateMe();

        if (hasTwoLevel) {
            // On Yes, the callback runs before the rate panel opens.
            MessageBox.ShowYesNoDialog("Are you enjoying " + Application.productName + " ?", "Yes", () => {
                OnRatemeDialogClose();
                MessageBox.ShowRatepanel(Application.productName);
            }, "No", () => {
                // On No, the callback runs before the message box is closed.
                OnRatemeDialogClose();
                MessageBox.Instance().CloseMessageBox();
            });
        } else {
            MessageBox.ShowYesNoDialog("Would you like to rate us?", "Yes", () => {
                // The callback runs before the rate page is requested.
                OnRatemeDialogClose();
                SDKManager.Instance().ShowGameRatePage();
            }, "No", OnRatemeDialogClose);
        }
    }


    /// <summary>
    /// 將片儲存最新的紀錄和關卡...
    /// </summary>
    public void OnShowRateMe() {
        UpdatePreLevel();
        AddShowRateMe();
        CheckLevelTrigger();
    }

    /// <summary>
    /// 為了test用的，充值current的紀錄
    /// </summary>
    [ContextMenu("ResetPlayerPrefs")]
    public void ResetPlayerPrefs() {
        PlayerPrefs.DeleteKey(nowShowRatemeCountPrefsKey);
        PlayerPrefs.DeleteKey(preLevelPrefsKey);
        PlayerPrefs.DeleteKey(nowLevelPrefsKey);
    }

    /// <summary>
    /// 轉換List<string>成string寫到 prefs
    /// </summary>
    /// <returns>The to string.</returns>
    /// <param name="array">Array.</param>
    public static string List2String(List<string> array) {
        string str = string.Empty;

        // A null or empty list gives an empty string; otherwise the trailing comma is cut, so
        // ["a","b"] becomes "a,b".
        if (null != array && array.Count > 0) {
            for (int i = 0; i < array.Count; i++) {
                str += array[i] + ",";
            }
            str = str.Substring(0, str.Length - 1);
        }
        return str;
    }

    /// <summary>
    /// 轉換prefs的string成 array的string
    /// </summary>
    /// <returns>The to string array.</returns>
    /// <param name="str">String.</param>
    public static string[] String2Array(string str) {
        // Splitting an empty string yields one empty element, not an empty array.
        return str.Split(',');
    }

    /// <summary>
    /// 轉換pfres的string成List<string >
    /// </summary>
    /// <param name="array">Array.</param>
    /// <param name="str">String.</param>
    public static void String2List(ref List<string> array, string str) {
        // The caller's list object is reused and refilled in place.
        array.Clear();
        array.AddRange(String2Array(str));

        // Drops the lone empty element from an empty stored string, so no levels give Count 0;
        // only the first element is checked.
        if (string.IsNullOrEmpty(array[0])) {
            array.RemoveAt(0);
        }
    }
    #endregion

    //流程變化,因為show dialog 是等待 CompleteMenu 完成才進行，如果GameEndMenu視窗出來前使用者使用左下角大廳按鈕離開...將dialog刪除
    public void ShowRatemeDialogWithCheck(UnityEngine.Events.UnityAction callBack) {
        Debug.Log("ShowRateMeDialogWithCheck : " + sceneChangeFlagWhileDelay + " canShowDialgoNow : " + canShowDialgoNow + " --> " + Time.time);

        // A scene load between completion and this call cancels the prompt, and the callback runs
        // instead.
        if (!sceneChangeFlagWhileDelay && canShowDialgoNow) {
            ShowRatemeDialog();
        } else {
            OnRatemeDialogClose();
        }
    }

    //如果沒有發生Case的話商場保持開啟，在RetunCore打印遊戲次數時會有Dialog產生
    public void OnLevelWasLoaded() {

        // Marks the scene change so a delayed check cancels; in immediate mode the pending prompt
        // shows once here, and the flag is cleared so later loads do not repeat it.
        sceneChangeFlagWhileDelay = true;

        if (!onlyShowDiaglogAfterGameCompleteMenu && canShowDialgoNow) {
            canShowDialgoNow = false;
            ShowRatemeDialog();
        }
    }

    /// <summary>
    /// 彈出式視窗關閉，看要幹嘛
    /// </summary>
    public void OnRatemeDialogClose() {
        Debug.Log("OnRatemeDialogClose : " + Time.time);
        if (null != onCloseCallBack) {
            // Cleared before invoking, so a callback that leads to another close or completion
            // cannot run itself twice.
            UnityEngine.Events.UnityAction tempHandle = onCloseCallBack;
            onCloseCallBack = null;

            tempHandle.Invoke();
        }
    }

    /// <summary>
    /// Reads from PlayerPrefs rather than the instance fields, so it works before any instance
    /// exists.
    /// </summary>
    public static int PlayedLevelCount() {
        List<string> tempLevel = new List<string>();
        String2List(ref tempLevel, PlayerPrefs.GetString(nowLevelPrefsKey, string.Empty));
        return tempLevel.Count;
    }
}
