/*
 * Runs a weighted prize draw and leaves the animation to a subclass. StartAction first refreshes
 * availability, which zeroes the weights of unavailable prizes. It then picks a target index,
 * either forced, the fixed first-time prize or a weighted random pick, and calls ExcuteAction.
 * While _inAction is set, Update polls the element under the pointer and fires knot events each
 * time it changes. The subclass calls Finish when its animation ends, which clears the flag and
 * reports the element under the pointer. items and viewDatas share the same ViewData objects, so
 * weight changes made through an item feed straight into the probability list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
/// <summary>
/// 輪盤抽獎主體
/// LotteryBaseControl.cs
/// </summary>
public class LotteryBaseControl : MonoBehaviour 
{
    public Transform itemsParent;
    public LotteryBaseElement itemPrefab;                                       // 物件
    private LotteryBaseElement preElement;                                      // 前個元素
    private LotteryBaseElement currentElement;                                  // 當前元素
    /// <summary>
    /// Reads true until a fixed first prize has been given, because PlayerPrefs returns the default
    /// 1 while the key is missing; the value persists across sessions under firstLotteryPrefsKey.
    /// </summary>
    private bool firstLottery { get { return PlayerPrefs.GetInt(firstLotteryPrefsKey, 1) == 1; } set { PlayerPrefs.SetInt(firstLotteryPrefsKey, value ? 1 : 0); } }

    [SerializeField]private bool _inAction;                                     // 判斷是否還在作用
    public  bool inAction { get { return _inAction; } }

    public LotteryEvents callbackEvents = new LotteryEvents();                  // 抽獎回call 的事件

    public bool ignoreTimeScale = true;											
    public List<LotteryBaseElement> items = new List<LotteryBaseElement>();		// 抽獎獎項
    /// <summary>
    /// One entry per viewData: x and y are the normalized start and end of that prize's slice of
    /// 0..1, and z is its normalized weight; rebuilt by FreshProbabilityList.
    /// </summary>
    public List<Vector3> actionRateList = new List<Vector3>();                  // 用來判斷抽獎機率

    public List<LotteryBaseElement.ViewData> viewDatas = new List<LotteryBaseElement.ViewData>();

    [SerializeField]private string firstLotteryPrefsKey = "isFirstLottery";
    /// <summary>
    /// -1 turns the fixed first prize off; otherwise this item index is given on the very first
    /// spin, provided it is available then.
    /// </summary>
    [SerializeField]private int firstLotteryElementIndex = -1;
    /// <summary>
    /// Index the animation must land on; set by StartAction and read by the subclass ExcuteAction.
    /// </summary>
    public int targetElementIndex = -1;

    public float duration = 2;
    public Ease tweenType = Ease.OutSine;
    public AnimationCurve tweenAnimationCurve = new AnimationCurve();           // 對應roll curve

    /// <summary>
	/// DoTween 使用
	/// </summary>
	/// <param name="tweener"></param>
	public void SetEase(Tweener tweener){
		// Ease.Unset selects the custom curve instead of a preset ease.
		if (tweenType == Ease.Unset) {
			tweener.SetEase (tweenAnimationCurve);
		} else {
			tweener.SetEase (tweenType);
		}
	}

    /// <summary>
    /// LotteryEvents 事件列表
    /// </summary>
    [System.Serializable]
	public class LotteryEvents
	{
        public AudioSource knotAuduioSource;                                    // 輪盤音源
        public UnityEvent startEvent = new UnityEvent();                        // 輪盤開始事件                    
        public List<AudioClip> knotClips = new List<AudioClip>();               // 輪盤聲音
		public LotteryCallbackEvent knotItemEvent = new LotteryCallbackEvent ();// 輪盤聲音事件
        public LotteryCallbackEvent	rewardItemEvent = new LotteryCallbackEvent ();// 輪盤獎項事件

        /// <summary>
        /// 呼叫聲音事件
        /// </summary>
        /// <param name="element"></param>
        public void InvokeKnotEvent( LotteryBaseElement element )
        {
            // The sound is skipped when no source or clips are set, but the knot event below still
            // fires.
            if (knotAuduioSource != null && knotClips.Count > 0)
            {
                // 聲音 
                knotAuduioSource.PlayOneShot(knotClips[Random.Range(0, knotClips.Count)]);
            }
            Invoke(knotItemEvent, element);
        }
	}

    [System.Serializable]
    public class LotteryCallbackEvent : UnityEvent<LotteryBaseElement>
	{
    }


	protected virtual void Start()
    {
        if (callbackEvents.knotAuduioSource != null)
        {
            SoundSetting.AdditionSoundAudio(callbackEvents.knotAuduioSource, false);
        }
    }

    protected virtual void Update()
    {
        // Knot events are only polled while a spin runs, so pointer moves outside a spin stay
        // silent.
        if (_inAction)
        {
            CheckKnotItemEvent();
        }
    }

	/// <summary>
	/// 檢查輪盤頭
	/// </summary>
	private void CheckKnotItemEvent()
	{
		currentElement = GetCurrentPointElement ();

		// 當物件變換時，執行輪盤碰觸物件
		if (preElement != currentElement) {
			// While preElement is still null the element is only recorded, so the first detection
			// fires no knot event.
			if (preElement != null) {
				callbackEvents.InvokeKnotEvent (currentElement);
			}
			preElement = currentElement;
		}
	}


    /// <summary>
    /// 開始轉動
    /// </summary>
    public void StartAction()
    {
        StartAction(-1);
    }

    /// <summary>
    /// 開始轉動
    /// </summary>
    /// <param name="forceRewardIndex">強制抽出數值</param>
    public void StartAction(int forceRewardIndex)
	{
		if(_inAction)
        {

            Debug.LogError("Please Wait for finish Action before start new action", gameObject);

			return;
		}
        // 取得當前可用獎品
        CheckAvailable();

        // 強制給予獎品
        if (forceRewardIndex != -1)
        {
            // 比對當前可用獎品，強制抽出獎品
            targetElementIndex = forceRewardIndex;
        }
        // 第一次就抽到特定獎品
        else if (firstLottery && 
            firstLotteryElementIndex >= 0 && firstLotteryElementIndex < items.Count &&
            CheckAvailable(items[firstLotteryElementIndex]))
        {
            // The flag is cleared only when this branch runs, so a first prize that is unavailable
            // now stays pending for a later spin.
            targetElementIndex = firstLotteryElementIndex;
            firstLottery = false;
        }
        // 隨機
        else
        {
            // 取出隨機數值。
            targetElementIndex = GetRandomActionListIndex();

        }

        // 啟動轉動
        ExcuteAction ();
	}

    protected void Finish()
    {
        _inAction = false;
        // Reports the element under the pointer when the animation stops, not targetElementIndex,
        // so the reward matches what is shown.
        Invoke(callbackEvents.rewardItemEvent, GetCurrentPointElement());
    }


    /// <summary>
    /// 執行
    /// </summary>
    public static void Invoke( System.Action callback )
    {
        // Tolerates null so that optional callbacks can be passed straight through.
        if (callback != null)
        {
            callback();
        }
    }


    /// <summary>
    /// 執行
    /// </summary>
    /// <param name="callback"></param>
    public static void Invoke(UnityEvent callback)
    {
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// 執行
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="element"></param>
    public static void Invoke(LotteryCallbackEvent callback, LotteryBaseElement element)
    {
        if (callback != null)
        {
            callback.Invoke(element);
        }
    }






    /// <summary>
    /// 進行輪盤設定
    /// </summary>
    /// <param name="datas"></param>
    public void SetDatas(List<LotteryBaseElement.ViewData> datas)
    {
        viewDatas.Clear();
        viewDatas.AddRange(datas);
        // Reuses existing item objects and gives each the same ViewData instance that viewDatas
        // holds, so later changes to an item's data, such as a zeroed probability, are seen here
        // too.
        LotteryBaseElement.CreateViews<LotteryBaseElement>(ref items, itemsParent, itemPrefab, viewDatas);
        CheckAvailable();
        // Layout runs last so subclasses place items that already carry their final data.
        ApplyLayout();
    }

	/// <summary>
	/// 取得輪盤機率
	/// </summary>
	public void FreshProbabilityList()
	{
        actionRateList.Clear();

        // Builds cumulative ranges, e.g. weights 1 and 3 give (0,1,1) and (1,4,3), which the loop
        // below divides by 4 into (0,0.25,0.25) and (0.25,1,0.75).
        float total = 0;
        for (int i = 0; i < viewDatas.Count; i++)
        {
            var normalValueMin = total;
            total += viewDatas[i].probability;
            actionRateList.Add(new Vector3(normalValueMin, total, viewDatas[i].probability));
        }


        for (int i = 0; i < actionRateList.Count; i++)
        {
            // Vector3 division scales all three components; with a total of zero the entries
            // become NaN and no range matches later.
            actionRateList[i] /= total;
        }
	}

    public int GetRandomActionListIndex()
    {
        // Returns the first range that contains the draw, e.g. 0.6 falls in (0.25,1) and gives
        // index 1; a draw of exactly 1 falls in the first range that ends at 1. Zero-weight prizes
        // have empty ranges and are never picked, and -1 comes back when nothing matches.
        float randRate = Random.Range(0f, 1f);
        for (int i = 0; i < actionRateList.Count; i++)
        {
            if (actionRateList[i].x <= randRate)
            {
                if (randRate < actionRateList[i].y || actionRateList[i].y >= 1)
                {
                    return i;
                }
            }
        }

        return -1;
    }




    /// <summary>
    /// 檢查獎品狀況
    /// </summary>
    public void CheckAvailable()
    {
        for (int i = 0; i < items.Count; i++)
        {
            // The per-item check may swap in a backup unlock item before the result is applied.
            items[i].SetAvailable(CheckAvailable( items[i]));
        }
        // Rebuilt after SetAvailable has zeroed the weights of unavailable items.
        FreshProbabilityList();
    }

    /// <summary>
    /// 檢查獎品狀況 (替代用)
    /// </summary>
    /// <returns></returns>
    public bool CheckAvailable(LotteryBaseElement item)
    {
        bool changeToBackupItem = false;
        bool result = CheckAvailable(item.data, ref changeToBackupItem);
        if (changeToBackupItem)
        {
            // The backup swap replaced info and icon in the data, so the visuals are redrawn.
            item.FreshItem();
        }

        return result;
    }







    /// <summary>
    /// 啟動抽獎動作
    /// </summary>
    protected virtual void ExcuteAction()
    {
        // Overrides call this first and must call Finish when their animation ends, otherwise
        // _inAction stays set and every later StartAction is refused.
        callbackEvents.startEvent.Invoke();
		_inAction = true;
    }

	[ContextMenu("ApplyLayout")]
	public virtual void ApplyLayout()
	{
		
	}

	/// <summary>
	/// 取得輪盤面板
	/// </summary>
	/// <returns></returns>
	public LotteryBaseElement GetCurrentPointElement()
	{
		// The base implementation's -1, or any index past the list, yields null.
		int index  = GetCurrentPointElementIndex ();
		if (index == -1 || index >= items.Count) {
			return null;
		}
		return items [index];
	}

	public virtual int GetCurrentPointElementIndex()
	{
		// The base class has no pointer; subclasses return the index under their selector.
		return -1; 
	}






    /// <summary>
    /// 檢查是否可用
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public virtual bool CheckAvailable(LotteryBaseElement.ViewData data, ref bool changeToBackupItem)
    {
        // The unlock item check decides first; after that, a RemoveAd prize is treated as
        // unavailable whenever the SDKManager interstitial flag is off.
        bool result = Main.CheckUnlockItemsAvailable(data.unLockItem);

        // 移除廣告特別條件
        if (result &&
            !SDKManager.Instance().isAdmobInterstitialOpen &&
            data.unLockItem.itemType.Key == GameDataEditor.GDEItemTypeDataKeys.RemoveAd.ToString())
        {
            result = false;
        }

        // Falls back at most once: CheckUseBackupUnlockItem swaps unLockItem to the backup key, so
        // in the recursive call the keys match and it returns false, which ends the recursion.
        if (!result && data.CheckUseBackupUnlockItem())
        {
            changeToBackupItem = true;
            result = CheckAvailable(data, ref changeToBackupItem);
        }
        return result;
    }








}
