/// Auto-generated GameDataEditor Interfaces File

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field PropertyTypeName exists.
    /// </summary>
    public partial interface IGDEPropertyTypeName
    {
	    /// <summary>
	    /// Implemented by GDEUnlockTypeData, whose setter saves a changed value to GDEDataManager.
	    /// </summary>
	    string TypeName { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field AdIntervalCount exists.
    /// </summary>
    public partial interface IGDEPropertyAdIntervalCount
    {
	    /// <summary>
	    /// Implemented by GDEUserData; its setter saves only when the value changes.
	    /// </summary>
	    int adIntervalCount { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field Gold exists.
    /// </summary>
    public partial interface IGDEPropertyGold
    {
	    /// <summary>
	    /// Implemented by GDEUserData, backed by the gold field under the saved key suffix "gold".
	    /// </summary>
	    int gold { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field Medal1st exists.
    /// </summary>
    public partial interface IGDEPropertyMedal1st
    {
	    /// <summary>
	    /// Implemented by GDEUserData, whose setter saves under the suffix "medal1st".
	    /// </summary>
	    int medal1st { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field Medal2st exists.
    /// </summary>
    public partial interface IGDEPropertyMedal2st
    {
	    /// <summary>
	    /// Implemented by GDEUserData; the member name uses the spelling "medal2st".
	    /// </summary>
	    int medal2st { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field Medal3st exists.
    /// </summary>
    public partial interface IGDEPropertyMedal3st
    {
	    /// <summary>
	    /// Implemented by GDEUserData, whose setter saves under the suffix "medal3st".
	    /// </summary>
	    int medal3st { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field Money exists.
    /// </summary>
    public partial interface IGDEPropertyMoney
    {
	    /// <summary>
	    /// Implemented by GDEUserData, whose setter saves under the suffix "money".
	    /// </summary>
	    int money { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field Nowlevel exists.
    /// </summary>
    public partial interface IGDEPropertyNowlevel
    {
	    /// <summary>
	    /// Implemented by GDEUserData; the member name is all lower case.
	    /// </summary>
	    int nowlevel { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field NowPlayer exists.
    /// </summary>
    public partial interface IGDEPropertyNowPlayer
    {
	    /// <summary>
	    /// Implemented by GDEUserData, and the string is saved through SetString.
	    /// </summary>
	    string nowPlayer { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field NowScene exists.
    /// </summary>
    public partial interface IGDEPropertyNowScene
    {
	    /// <summary>
	    /// Implemented by GDEUserData, and the string is saved through SetString.
	    /// </summary>
	    string nowScene { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field PreShowAdCount exists.
    /// </summary>
    public partial interface IGDEPropertyPreShowAdCount
    {
	    /// <summary>
	    /// Implemented by GDEUserData, whose setter saves only on change.
	    /// </summary>
	    int preShowAdCount { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field TempForceAdInterval exists.
    /// </summary>
    public partial interface IGDEPropertyTempForceAdInterval
    {
	    /// <summary>
	    /// Implemented by GDEUserData, whose setter saves only on change.
	    /// </summary>
	    int tempForceAdInterval { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field TempPreshowAdCount exists.
    /// </summary>
    public partial interface IGDEPropertyTempPreshowAdCount
    {
	    /// <summary>
	    /// Implemented by GDEUserData; note the lower-case "s" in "Preshow".
	    /// </summary>
	    int tempPreshowAdCount { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field TotalCompleteCount exists.
    /// </summary>
    public partial interface IGDEPropertyTotalCompleteCount
    {
	    /// <summary>
	    /// Implemented by GDEUserData, whose setter saves under the suffix "totalCompleteCount".
	    /// </summary>
	    int totalCompleteCount { get; set; }
    }
}

namespace GameDataEditor
{
    /// <summary>
    /// Interface to be implemented by an Item if the item's field TotalMedal exists.
    /// </summary>
    public partial interface IGDEPropertyTotalMedal
    {
	    /// <summary>
	    /// Implemented by GDEUserData, independently of the three per-rank medal counters.
	    /// </summary>
	    int totalMedal { get; set; }
    }
}
