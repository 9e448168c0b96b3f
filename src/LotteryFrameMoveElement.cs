using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 框架抽獎單位
/// LotteryFrameMoveElement.cs
/// </summary>
public class LotteryFrameMoveElement : LotteryBaseElement {
}
