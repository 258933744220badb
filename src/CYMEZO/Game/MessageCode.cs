/*
 * Integer codes that name each request type, as the Type of a RequestData. They run from 1 to 89
 * with no gap and no repeat, so each value maps to exactly one name. The first eighteen cover
 * creating, logging in and out, ticking and reconnecting. From 19 on, the names follow
 * alphabetical order, each value one more than the one before.
 */
namespace CYMEZO.Game
{
	/// <summary>
	/// Request types, the Type of a RequestData. Tick (4) and Reconnect (18) are the two that
	/// ClientHelper sends without a reply timeout.
	/// </summary>
	public static class MessageCode
	{
		/// <summary>
		/// Codes 1 to 4 open the table; the number, not the name, is what a RequestData carries, so
		/// changing a value changes which request that number means.
		/// </summary>
		public const int Create = 1;
		public const int Login = 2;
		public const int Logout = 3;
		public const int Tick = 4;
		/// <summary>
		/// Codes 5 to 15 are the Login_ variants, kept in one unbroken run directly after Tick.
		/// </summary>
		public const int Login_Fast_New = 5;
		public const int Login_Chameleon = 6;
		public const int Login_Baidu = 7;
		public const int Login_Haima = 8;
		public const int Login_I4 = 9;
		public const int Login_IOS = 10;
		public const int Login_ITools = 11;
		public const int Login_KuaiYong = 12;
		public const int Login_PP = 13;
		public const int Login_TongBu = 14;
		public const int Login_XY = 15;
		/// <summary>
		/// LoginSuccessInfo, WriteLog and Reconnect close the block of codes that sits outside the
		/// alphabetical run below.
		/// </summary>
		public const int LoginSuccessInfo = 16;
		public const int WriteLog = 17;
		public const int Reconnect = 18;
		/// <summary>
		/// From here to UseItem the names are in ordinal alphabetical order with consecutive
		/// values, so a code inserted among them would mean renumbering every code after it; one
		/// appended after 89 leaves existing values as they are.
		/// </summary>
		public const int AddBlacklist = 19;
		public const int BattleRush_New = 20;
		public const int BrkHero = 21;
		public const int BuyEnergy = 22;
		public const int BuyHeroSlot = 23;
		public const int BuyItem = 24;
		public const int BuyMoney = 25;
		public const int BuyMoneySerial = 26;
		public const int BuyMonthVIP = 27;
		public const int Challenge = 28;
		public const int ChangeName = 29;
		public const int ChargeRMB = 30;
		public const int ChatToFriend = 31;
		public const int CleanCooldown = 32;
		public const int DailyGacha = 33;
		public const int DeleteMail = 34;
		public const int EnterCampaign_New = 35;
		public const int EnterLegend = 36;
		public const int EnterTower = 37;
		public const int EnterTowerBattle = 38;
		public const int EquipItem = 39;
		public const int EvoHero = 40;
		public const int ExchangeCode = 41;
		public const int FeedHero = 42;
		public const int FetchMailList = 43;
		public const int FetchMessageList = 44;
		public const int ForgeItem = 45;
		public const int FusionHero = 46;
		public const int Gacha = 47;
		public const int GetArenaReward = 48;
		public const int GetDailyGachaReward = 49;
		public const int GetMailReward = 50;
		public const int GetOnlineReward = 51;
		public const int GetReward = 52;
		public const int GetSecialActivityReward = 53;
		public const int GetSpecialActivityItem = 54;
		public const int InformResult = 55;
		public const int OpenLegendBox = 56;
		public const int OpenLegendCampaignBox = 57;
		public const int OpenTowerChest = 58;
		public const int QueryArena = 59;
		public const int QueryArenaRank = 60;
		public const int QueryBlackList = 61;
		public const int QueryGachaList = 62;
		public const int QueryGachaStatus = 63;
		public const int QueryHeroWikiList = 64;
		public const int QueryLadder = 65;
		public const int QueryShop = 66;
		public const int QuerySpecialActivities = 67;
		public const int QuerySpecialActivitiyList = 68;
		public const int QueryTimeLimitCampaign = 69;
		public const int QueryWhisperList = 70;
		public const int QuestFinish = 71;
		public const int RankHero = 72;
		public const int ReadMail = 73;
		public const int RefreshList = 74;
		public const int RefreshShop = 75;
		public const int RemoveBlacklist = 76;
		public const int ResetCampaign = 77;
		public const int ResetLegend = 78;
		public const int ResetTower = 79;
		public const int SellHero = 80;
		public const int SellItem = 81;
		public const int SendMessage = 82;
		public const int SetFormation = 83;
		public const int SetGuideStep = 84;
		public const int SetSNatureFormation = 85;
		public const int SignRequest = 86;
		public const int StartArena = 87;
		public const int UpgradeSkill = 88;
		/// <summary>
		/// UseItem holds the highest value, 89, so the next free code is 90.
		/// </summary>
		public const int UseItem = 89;
	}
}
