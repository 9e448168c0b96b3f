/*
 * Holds the string keys that name records in the game's data store, grouped by record category and
 * exposed as static fields on one class. Each field name is a category prefix, an underscore, then
 * the key itself, and its value is exactly the text after the underscore: for example,
 * Player_player5 holds "player5" and LevelData_level12 holds "level12". Callers read a field to
 * get a key rather than typing the literal. Nothing here runs in a set order or holds shared state
 * beyond these values.
 */
using UnityEngine;

namespace GameDataEditor {
	/// <summary>
	/// Every member is a public static string field, so it can be read through the class name
	/// without an instance. Because the values are plain text, a key only finds a record if it
	/// matches the stored key exactly, including letter case.
	/// </summary>
	public class GDEItemKeys {
		/// <summary>
		/// Character keys run from player1 to player24 without gaps, so building "player" plus a
		/// number from 1 to 24 gives the same strings as these fields.
		/// </summary>
		public static string Player_player1="player1";
		public static string Player_player2="player2";
		public static string Player_player3="player3";
		public static string Player_player4="player4";
		public static string Player_player5="player5";
		public static string Player_player6="player6";
		public static string Player_player7="player7";
		public static string Player_player8="player8";
		public static string Player_player9="player9";
		public static string Player_player10="player10";
		public static string Player_player11="player11";
		public static string Player_player12="player12";
		public static string Player_player13="player13";
		public static string Player_player14="player14";
		public static string Player_player15="player15";
		public static string Player_player16="player16";
		public static string Player_player17="player17";
		public static string Player_player18="player18";
		public static string Player_player19="player19";
		public static string Player_player20="player20";
		public static string Player_player21="player21";
		public static string Player_player22="player22";
		public static string Player_player23="player23";
		public static string Player_player24="player24";
		/// <summary>
		/// Level keys run from level1 to level40 without gaps. The key for level n is "level"
		/// followed by n, so level 7 is "level7".
		/// </summary>
		public static string LevelData_level1="level1";
		public static string LevelData_level2="level2";
		public static string LevelData_level3="level3";
		public static string LevelData_level4="level4";
		public static string LevelData_level5="level5";
		public static string LevelData_level6="level6";
		public static string LevelData_level7="level7";
		public static string LevelData_level8="level8";
		public static string LevelData_level9="level9";
		public static string LevelData_level10="level10";
		public static string LevelData_level11="level11";
		public static string LevelData_level12="level12";
		public static string LevelData_level13="level13";
		public static string LevelData_level14="level14";
		public static string LevelData_level15="level15";
		public static string LevelData_level16="level16";
		public static string LevelData_level17="level17";
		public static string LevelData_level18="level18";
		public static string LevelData_level19="level19";
		public static string LevelData_level20="level20";
		public static string LevelData_level21="level21";
		public static string LevelData_level22="level22";
		public static string LevelData_level23="level23";
		public static string LevelData_level24="level24";
		public static string LevelData_level25="level25";
		public static string LevelData_level26="level26";
		public static string LevelData_level27="level27";
		public static string LevelData_level28="level28";
		public static string LevelData_level29="level29";
		public static string LevelData_level30="level30";
		public static string LevelData_level31="level31";
		public static string LevelData_level32="level32";
		public static string LevelData_level33="level33";
		public static string LevelData_level34="level34";
		public static string LevelData_level35="level35";
		public static string LevelData_level36="level36";
		public static string LevelData_level37="level37";
		public static string LevelData_level38="level38";
		public static string LevelData_level39="level39";
		public static string LevelData_level40="level40";
		/// <summary>
		/// This is the only key in the User category, and it starts with a capital letter, unlike
		/// the lowercase character and level keys.
		/// </summary>
		public static string User_UserData="UserData";
		/// <summary>
		/// This is the only key in the Scene category. Its number lines up with sceneUnlock1 below.
		/// </summary>
		public static string Scene_scene1="scene1";
		/// <summary>
		/// Shop pack keys run from pack1 to pack5.
		/// </summary>
		public static string Shop_pack1="pack1";
		public static string Shop_pack2="pack2";
		public static string Shop_pack3="pack3";
		public static string Shop_pack4="pack4";
		public static string Shop_pack5="pack5";
		/// <summary>
		/// Unlock item keys share one category with mixed kinds: scene, cash pack, price,
		/// character, lottery and scroll offer entries. They are told apart only by the key text.
		/// </summary>
		public static string UnLockItem_sceneUnlock1="sceneUnlock1";
		public static string UnLockItem_cashPackUnlock1="cashPackUnlock1";
		public static string UnLockItem_SpecialOfferPrice="SpecialOfferPrice";
		/// <summary>
		/// The playerUnlock keys pair one-to-one by number with the character keys above, so
		/// playerUnlock12 matches player12. Both sequences stop at 24.
		/// </summary>
		public static string UnLockItem_playerUnlock1="playerUnlock1";
		public static string UnLockItem_playerUnlock2="playerUnlock2";
		public static string UnLockItem_playerUnlock3="playerUnlock3";
		public static string UnLockItem_playerUnlock4="playerUnlock4";
		public static string UnLockItem_playerUnlock5="playerUnlock5";
		public static string UnLockItem_playerUnlock6="playerUnlock6";
		public static string UnLockItem_playerUnlock7="playerUnlock7";
		public static string UnLockItem_playerUnlock8="playerUnlock8";
		public static string UnLockItem_playerUnlock9="playerUnlock9";
		public static string UnLockItem_playerUnlock10="playerUnlock10";
		public static string UnLockItem_playerUnlock11="playerUnlock11";
		public static string UnLockItem_playerUnlock12="playerUnlock12";
		public static string UnLockItem_playerUnlock13="playerUnlock13";
		public static string UnLockItem_playerUnlock14="playerUnlock14";
		public static string UnLockItem_playerUnlock15="playerUnlock15";
		public static string UnLockItem_playerUnlock16="playerUnlock16";
		public static string UnLockItem_playerUnlock17="playerUnlock17";
		public static string UnLockItem_playerUnlock18="playerUnlock18";
		public static string UnLockItem_playerUnlock19="playerUnlock19";
		public static string UnLockItem_playerUnlock20="playerUnlock20";
		public static string UnLockItem_playerUnlock21="playerUnlock21";
		public static string UnLockItem_playerUnlock22="playerUnlock22";
		public static string UnLockItem_playerUnlock23="playerUnlock23";
		public static string UnLockItem_playerUnlock24="playerUnlock24";
		/// <summary>
		/// This unlock item key does not follow the numbered pattern of its neighbours and stands
		/// on its own.
		/// </summary>
		public static string UnLockItem_IgnoreNullUnlockItem="IgnoreNullUnlockItem";
		/// <summary>
		/// These two lottery unlock keys share the Lottery prefix in their values, which sets them
		/// apart from Lottery1 in the Lottery category.
		/// </summary>
		public static string UnLockItem_LotteryChanceUnlock="LotteryChanceUnlock";
		public static string UnLockItem_LotteryRemoveAdUnlock="LotteryRemoveAdUnlock";
		public static string UnLockItem_scrollSpecialOfferUnlockItem1="scrollSpecialOfferUnlockItem1";
		/// <summary>
		/// Unlock type values are capitalised words rather than numbered keys. The combined types
		/// further down are separate whole strings, so a check for "Coin" does not match
		/// "CoinAndDollar".
		/// </summary>
		public static string UnlockType_Coin="Coin";
		public static string UnlockType_Dollar="Dollar";
		public static string UnlockType_WatchAd="WatchAd";
		/// <summary>
		/// Each combined type puts two single methods together with "And", such as Coin plus
		/// Dollar. Every pairing is a distinct value.
		/// </summary>
		public static string UnlockType_CoinAndDollar="CoinAndDollar";
		public static string UnlockType_CoinAndWatchAd="CoinAndWatchAd";
		public static string UnlockType_WatchAdAndDollar="WatchAdAndDollar";
		public static string UnlockType_Gift="Gift";
		public static string UnlockType_Tip="Tip";
		public static string UnlockType_RemoveAd="RemoveAd";
		public static string UnlockType_Gold="Gold";
		public static string UnlockType_GoldAndCoin="GoldAndCoin";
		public static string UnlockType_GoldAndWatchAd="GoldAndWatchAd";
		public static string UnlockType_GoldAndDollar="GoldAndDollar";
		/// <summary>
		/// The level-entry and medal types follow the same pattern, with a plain form and a WatchAd
		/// pairing.
		/// </summary>
		public static string UnlockType_LevelEnter="LevelEnter";
		public static string UnlockType_LevelEnterAndWatchAd="LevelEnterAndWatchAd";
		public static string UnlockType_Medal="Medal";
		public static string UnlockType_MedalAndWatchAd="MedalAndWatchAd";
		/// <summary>
		/// Item type values name categories of unlockable content. Some of them, such as Player,
		/// Scene and SpecialOffer, reuse the names of record categories in this class.
		/// </summary>
		public static string ItemType_Player="Player";
		public static string ItemType_Wheel="Wheel";
		public static string ItemType_Board="Board";
		public static string ItemType_Paint="Paint";
		public static string ItemType_Scene="Scene";
		public static string ItemType_CashPack="CashPack";
		public static string ItemType_GameMode="GameMode";
		public static string ItemType_LotteryChance="LotteryChance";
		public static string ItemType_SpecialOffer="SpecialOffer";
		public static string ItemType_GoldPack="GoldPack";
		/// <summary>
		/// This is the only lottery key.
		/// </summary>
		public static string Lottery_Lottery1="Lottery1";
		/// <summary>
		/// Special offer keys are numbered 1, 2, 3, 7, 8 and 10, so counting from 1 upward does not
		/// reach every offer. Refer to these fields by name instead.
		/// </summary>
		public static string SpecialOffer_offer1="offer1";
		public static string SpecialOffer_offer2="offer2";
		public static string SpecialOffer_offer3="offer3";
		public static string SpecialOffer_offer7="offer7";
		public static string SpecialOffer_offer8="offer8";
		public static string SpecialOffer_offer10="offer10";
	}
}
