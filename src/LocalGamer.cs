/*
 * Holds the local player's state as public fields and lists, covering profile, energy, VIP,
 * campaign, hero, item, quest, shop, reward, arena, mail, sign-in, online-time and tower data.
 * Most members are plain data with no behaviour. A few properties derive values from other state:
 * the VIP level, the RMB amount kept in the value list, the maximum energy for the current level,
 * the defense formation group, and a clamped current formation number.
 */
using System;
using System.Collections.Generic;
using CYMEZO.Game;
using DrasaNia.Framework;
using model.hero;

public class LocalGamer
{
	public Passport Passport;
	public Guid GamerID;
	public string Code;
	public string Name;
	public Gender Gender;
	public int Level;
    public int Exp;
	public int Energy;
	public DateTime NextEnergyRestoreTime;
	
	/// <summary>
	/// Created up front so VIPLevel can read it without a null check.
	/// </summary>
	public GamerVIPData VIPData = new GamerVIPData();
	
	public int VIPLevel {
		get {
			return VIPData.Level;
		}
	}
	
    public int DailyBuyEnergyTimes;
    public int DailyBuyMoneyTimes;
    public int DailyAutoCampaignTimes;
	
	public List<GameValue> ValueList = new List<GameValue>();
	
	public List<CampaignHistory> CampaignHistoryList = new List<CampaignHistory>();

    public List<FormationGroup> FormationGroupList = new List<FormationGroup>();
	
	public List<HeroContainer> HeroList = new List<HeroContainer>();
	
	public List<HeroWiki> HeroWikiList = new List<HeroWiki>();
	
	public List<Item> ItemList = new List<Item>();
	
	public List<QuestProgress> QuestList = new List<QuestProgress>();
	
	public List<int> QuestHistoryList = new List<int>();
	
	public List<Shop> ShopList = new List<Shop>();
	
	public List<Gacha> GachaList = new List<Gacha>();

    public int GroupID;
    public int MaxHeroSlotNumber;

    public float LastFetchShopTime;
    public float LastFetchGachaTime;

    /// <summary>
    /// The star-shine and charge-button checks look up rewards here by RewardID to show a claimable
    /// state. A match in RewardHistoryList makes them stop checking.
    /// </summary>
    public List<Reward> RewardList = new List<Reward>();
    public List<RewardHistory> RewardHistoryList = new List<RewardHistory>();

    #region arena-logic

    public int ArenaRank;
    public int ArenaWin;
    public int ArenaLose;

    public int ArenaDailyChallengeTime;
    public int ArenaDailyBuyTime;
    public DateTime ArenaNextChallengeTime;
    public List<ArenaGamerDisplay> ArenaOpponentList = new List<ArenaGamerDisplay>();
    public List<ArenaChallengeHistory> ArenaChallengeHistoryList = new List<ArenaChallengeHistory>();

    #endregion
    
    #region MailList
    public List<MailRecord> MailList = new List<MailRecord>();

    public bool mailInit = false;
    #endregion

    //签到信息
    public int ContinueSignDay;
    public int LastSignDay;

    
    //在线信息
    public int TodayOnlineTime;
    public int TotalOnlineTime;
    public int DailyOnlineRewardTimes;
    public int NextOnlineRewardTime;


    //修改名字
    public int ModifyNameTimes = 0;

    //每日签到
    public int DailySignRewardTimes = 0;
    //是否连续登陆过
    public int ContinuousLoginDay = 0;

    //每日可聊天次数
    public int DailyChatTimes = 0;

    public List<LegendHistory> LegendHistoryList = new List<LegendHistory>();

    public GamerTowerData TowerData = new GamerTowerData();
    
    public int RMB {
        get {
            // RMB has no field of its own; reading and writing go through the GameValue entry of
            // type RMB in ValueList.
            return GameValueHelper.Get(ValueList, GameValueType.RMB);
        }
        set {
            GameValueHelper.Change(ValueList, GameValueType.RMB, value, true);
        }
    }

    #region tutorial
    public int tutorialStep;
    #endregion
    
    public int MaxEnergy {
        get {
            return CYMEZO.Game.Calculation.Instance().GetMaxEnergy(Level);
        }
    }

    public List<SocialGamer> BlackList = new List<SocialGamer>();

    public GamerSpecialActivityData SpecialActivityData;

    public FormationGroup DefenseGroup {
        get {
            // The formation group with Group -1 serves as the defense group. Returns null if there
            // is none.
            return FormationGroupList.Find(fg => fg.Group == -1);
        }
    }

    public int CurrentFormationID {
        get {
            // Uses the level and VIP level of LocalCache.Gamer, not of this instance, and returns
            // 1 when no gamer is cached. Example: with a maximum of 3, GroupID 0 gives 1 and
            // GroupID 5 gives 3.
            if(LocalCache.Gamer != null) {
                return UnityEngine.Mathf.Clamp(GroupID, 1, CYMEZO.Game.Calculation.Instance().GetFormationGroupMaxNumber(LocalCache.Gamer.Level, LocalCache.Gamer.VIPLevel));
            }
            return 1;
        }
        set {
            // Stores the raw value; clamping happens only when the property is read.
            GroupID = value;
        }
    }
}
