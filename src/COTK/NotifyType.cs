/*
 * Enumerates notification kinds for connection state, gamer resources, battles, items, quests,
 * campaigns, mail, shop, heroes, formations, gacha, chat, arena, legend, ladders, scenes, rewards,
 * tower and friends. No member has an explicit value, so each is numbered by its position from 0,
 * and the grouping comments do not restart the count.
 */
using UnityEngine;

using COTK.Views;
using COTK.Controllers;

namespace COTK
{
	public enum NotifyType{
		/// <summary>
		/// Relogin is 0, Reconnecting 1, Reconneted 2, Logout 3 and GamerCreate 4. Inserting a
		/// member anywhere shifts the number of every member after it.
		/// </summary>
		Relogin,//服务器报告需要重登录
		Reconnecting,//开始重连
		Reconneted,//重连成功
		Logout,//重新登陆通知

		//Gamer
		GamerCreate,
		GamerLogin,
		GamerGainExp,
		GamerGainVIPExp,
		GamerChangeEnergy,
		GamerChangeRMB,
		GamerChangeMoney,
		GamerChangeGameValue,
		GamerBuyMoney,
		GamerSign,
		GamerBuyMonthVIP,
		GamerBuyRMB,
		GamerChangeName,
		GamerDailyRenew,

		GetExchangeReward,
		GetOnlineReward,
		RefreshOnlineRewardTime,

		//Battle
		BattleRevive,
		BattleCommited,
		BattleLoaded,

		//Item
		ItemListUpdate,
		ItemSell,
		ItemEquip,
		ItemForge,

		//Quest
		QuestAccept,
		QuestComplete,
		QuestObjectiveRenew,//对任务目标进度的更新

		//Campaign
		CampaignEnter,
		CampaignAuto,
		CampaignRenewHistory,
		CampaignEntryListUpdate,

		//Mail
		MailListQuery,
		MailListAdd,
		MailUpdate,
		MailListDelete,

		//Shop
		ShopUpdate,
		ShopBuyItem,

		//Hero
		HeroWikiQuery,
		HeroAdd,
		HeroMerge,
		HeroSell,
		HeroEvolve,
		HeroUpgradeRank,
		HeroBuyCapacity,
		HeroFusion,
		HeroBrk,
		HeroUpgradeSkill,


        //Formation
        FormationUpdate,
		DefenseGroupUpdate,

		//Gacha
		GachaQuery,
		GachaBuy,

		//chat
		ChatMessage,

		//Announcement
		AnnouncementListUpdate,
		Announcement,

		//Arena
		ArenaRefresh,
		ArenaNew,
		ArenaChallenge,
		ArenaFinishChallenge,
		ArenaBeChallenged,
		ArenaCleanCooldown,
		ArenaFinish,
		ArenaRankUpdate,

		//Legend
		LegendCampaignEnter,
		LegendOpenCampaignChest,
		LegendOpenChest,
		LegendCampaignFinish,
		LegendReset,

		//LeaderBoard
		LadderUpdate_Level,
		LadderUpdate_Strength,
		LadderQueryDetail,

		//Scene
		MainSceneLoadedOver,

		//Special Activity
		SpecialActivityUpdate,
		SpecialActivityQueryDailyGacha,
		SpecialActivityDailyGacha,

		//Reward
		RewardAdd,
		RewardGet,
		RewardRemoveDone,
		RewardAddHistory,

		/// <summary>
		/// GamerQuerySign, CheckOnlineReward, IAPValidateOver and RegistSuccess come after the
		/// reward group, so members with related names are not adjacent in value.
		/// </summary>
		GamerQuerySign,

		CheckOnlineReward,

		IAPValidateOver,
		
		RegistSuccess,

		// LeaderBoard2
		LadderUpdate_Charge,
		LadderUpdate_Consume,

		// Tower
		TowerEnter,
		TowerBattleEnter,
		TowerFinish,
		TowerReset,
		TowerOpenChest,
		
		// Friend
		MessageListUpdate,
		WhisperListUpdate,
		WhisperListCheckerUpdate,
		BlackListUpdate,
		DailyChatTimesUpdate
	}
}
