/*
 * Defines the saved player record and the sections it is built from. Gamer owns one instance of
 * each section and creates them all in its constructor. protobuf-net stores only members tagged
 * ProtoMember, so the runtime fields under the second banner take their initializer values after a
 * load, not saved ones. Display data flows one way: RefreshDisplayOnline copies values from Gamer,
 * CoreData and VIPData into a cached GamerDisplay, which ToDisplay hands out. SpecialActivity
 * carries an activity's time window and moves its status forward only when RenewStatus is called.
 */
using System;
using System.Collections.Generic;

using DrasaNia;
using DrasaNia.Framework;

using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// Request shape that carries only the GamerID to look up.
    /// </summary>
    [ProtoContract]
    public class QueryGamerCriteria
    {
        [ProtoMember(1)]
        public Guid GamerID;
    }
    
    /// <summary>
    /// Connection identity comes from UniqueID and SocketToken. Tags run 1 to 3 for the identity
    /// properties declared last and 6 to 21 for the sections, with 4, 5 and 11 not assigned here;
    /// the tag, not the position in the class, names a field in stored data.
    /// </summary>
    [ProtoContract]
    // 玩家的信息
    public class Gamer : IMessageUser
    {
        //-----------------
        // 以下变量需要序列化
        //-----------------
        // 钱（仅游戏内）
        [ProtoMember(6)]
        public int Money;
        // 充值币
        [ProtoMember(7)]
        public int RMB;
        // 消费币（暂时没用）
        [ProtoMember(8)]
        public int RMBTradable;
        // 游戏值
        [ProtoMember(9)]
        public List<GameValue> ValueList;
        // 基本信息
        [ProtoMember(10)]
        public GamerCoreData CoreData;
        // 物品
        [ProtoMember(12)]
        public GamerItemData ItemData;
	    // 任务
        [ProtoMember(13)]
        public GamerQuestData QuestData;
        // VIP会籍
        [ProtoMember(14)]
        public GamerVIPData VIPData;
        // PvE
        [ProtoMember(15)]
        public GamerPvEData PvEData;
        // 社交
        [ProtoMember(16)]
        public GamerSocialData SocialData;
        // 其他
        [ProtoMember(17)]
        public GamerActivityData ActivityData;
        // 跃访功能
        [ProtoMember(18)]
        public GamerSpecialActivityData SpecialActivityData;
        // 一些无法分类的，比较琐碎的信息
        [ProtoMember(19)]
        public GamerExtraData ExtraData;
        // 竞技场
        [ProtoMember(20)]
        public GamerArenaData ArenaData;
        // 通天塔
        [ProtoMember(21)]
        public GamerTowerData TowerData;
        // 玩家ID（游戏内）
        [ProtoMember(1)]
        public Guid GamerID { get; set; }
        // 玩家昵称
        [ProtoMember(2)]
        public string Name { get; set; }
        // 玩家账户
        [ProtoMember(3)]
        public string Username { get; set; }
        
        //-----------------
        // 以下变量不需要序列化
        //-----------------
        // 玩家平台账户信息
        public Passport Passport;
        // 是否已经初始化（非登录时设为False，以方便运营数据统计）
        public bool HasInitialized;
        // 玩家当前的状态
        public GamerStatus Status;
        // 公告的最大ID
        public int AnnouncementVersion;
        // 玩家战斗状态
        public BattleInfo CurrentBattleInfo;
        // 待使用的物品
        public string CurrentItemTargetID; 
        /// <summary>
        /// Held together with CurrentItemTargetID above; neither is tagged, so an item waiting to
        /// be used is lost when the player is saved and loaded.
        /// </summary>
        public Item CurrentUseItem;
        // 上次聊天时间（防止聊天过快，发送信息速度过快）
        public DateTime LastChatTime;
        // 战斗服务器（Loop）不支持计时器功能，所以功能上都改为用DateTime来实现
        public DateTime LastTickTime;
        // 尚未测试功能：断线玩家
        public bool IsDisconnect;
        /// <summary>
        /// Set together with IsDisconnect; it stays at DateTime.MinValue until it is assigned.
        /// </summary>
        public DateTime DisconnectTime;
        // 尚未测试功能：跨天更新数据
        public bool RequireRefreshData;
        /// <summary>
        /// Set together with RequireRefreshData; the default, DateTime.MinValue, is earlier than
        /// any real time until it is set.
        /// </summary>
        public DateTime NextRefreshDataTime;
        // 密匙
        public string EncryptKey;
        // 缓存消息池
        public List<MessageCacheObject> messageCache = new List<MessageCacheObject>();
        // 线程锁（战斗服务器永远1线程，但战斗服务器会有缓存池功能，需要防止RPC请求）
        public int currentProcessingThreadID = -1;
        // 待发送的消息
        public List<Message> messageToSend = new List<Message>();
        
        /// <summary>
        /// Creates every section, so members such as Level and RefreshDisplayOnline can read
        /// CoreData and VIPData without null checks.
        /// </summary>
        public Gamer()
        {
            // ValueList is the only list the constructor creates directly; each section below sets
            // up any lists it holds itself.
            ValueList = new List<GameValue>();
            CoreData = new GamerCoreData();
            ItemData = new GamerItemData();
            QuestData = new GamerQuestData();
            VIPData = new GamerVIPData();
            PvEData = new GamerPvEData();
            SocialData = new GamerSocialData();
            ActivityData = new GamerActivityData();
            SpecialActivityData = new GamerSpecialActivityData();
            ExtraData = new GamerExtraData();
            ArenaData = new GamerArenaData();
            TowerData = new GamerTowerData();
        }

        // 头像信息
        public string Avatar { 
            // Delegates to GamerHelper.GetAvatar with this player and the argument 1; the value is
            // worked out again on each read and copied into the display by RefreshDisplayOnline.
            get { return GamerHelper.GetAvatar(this, 1); }
        }

        // 等级
        public int Level { 
            // Reads through to CoreData, so the player's level is stored only in GamerCoreData.
            get { return CoreData.Level;  } 
        }

        // 是否玩家本人
        public bool Is(Gamer gamer)
        {
            // Compares only GamerID, so two separate Gamer objects loaded for the same player
            // count as the same; gamer must not be null, because reading its GamerID would throw
            // NullReferenceException.
            return GamerID == gamer.GamerID;
        }

        // 进入战斗服务器
        public void CleanUp()
        {
            // Hands the whole item list to ItemHelper.CleanUp; any change to the list happens
            // there.
            ItemHelper.CleanUp(ItemData.ItemList);
        }

        // 展示数据
        private GamerDisplay _display;
        /// <summary>
        /// Builds the display only on the first call; later calls return the same cached object,
        /// which shows current values only after RefreshDisplayOnline runs again.
        /// </summary>
        public GamerDisplay ToDisplay()
        {
            if (_display == null)
            {
                // Fills the new display from the current state before it is returned.
                RefreshDisplayOnline();
            }

            return _display;
        }

        /// <summary>
        /// Creates the display object once and then overwrites its fields in place, so references
        /// already handed out by ToDisplay see the refreshed values.
        /// </summary>
        public void RefreshDisplayOnline(bool isLogin = false)
        {
            if (_display == null)
            {
                _display = new GamerDisplay();
            }
            
            _display.Username = Username;
            _display.GamerID = GamerID;
            _display.GamerName = Name;
            _display.Gender = CoreData.Gender;
            _display.Level = Level;
            // Copies DisplayVIPLevel, which is 0 when VIPData.HideVIP is set, not the real VIP
            // level.
            _display.VIPLevel = VIPData.DisplayVIPLevel;
            // GuildName and Fighting are reset to an empty string and 0 on every refresh rather
            // than copied from anywhere.
            _display.GuildName = String.Empty;
            _display.Fighting = 0;
            _display.Avatar = Avatar;
            // IsMonthVIP is evaluated at refresh time, so a month card that expires later still
            // shows as active until the next refresh.
            _display.IsMonthVIP = VIPData.IsMonthVIP;
            _display.LastLoginDate = CoreData.LastLoginTime;
            _display.UniqueCode = CoreData.UniqueCode;
            // ChargedRMB and UsedRMB come from VIPData, not from the Money or RMB balances on
            // Gamer.
            _display.ChargedRMB = VIPData.ChargedRMB;
            _display.UsedRMB = VIPData.UsedRMB;
        }

        // 玩家连接的ID
        public Guid UniqueID { 
            // The connection identity is the player's GamerID.
            get { return GamerID; }
            // Assigning UniqueID always throws NotSupportedException; the value can change only
            // through GamerID.
            set { throw new NotSupportedException(); }
        }
        /// <summary>
        /// Connection handle; it has no tag, so it is not part of the saved data.
        /// </summary>
        public SocketToken SocketToken { get; set; }

        // 判断玩家的状态（会影响到聊天信息接收）
        public bool InBattle { get { return CurrentBattleInfo != null; } }
    }

    /// <summary>
    /// Implements IExpUser with Level and Exp stored and MaxLevel read from a global cap.
    /// LastLoginTime and LastLogoutTime start at construction time, so a brand-new record reads as
    /// if the player logged in and out when it was created. Tag 10 is not assigned.
    /// </summary>
    [ProtoContract]
    public class GamerCoreData : IExpUser
    {
        // 等级
        [ProtoMember(1)]
        public int Level { get; set; }
        // 经验
        [ProtoMember(2)]
        public int Exp { get; set; }
        // 性别（希望性别会影响一些活动奖励）
        [ProtoMember(3)]
        public Gender Gender;
        // 数据版本
        [ProtoMember(4)]
        public int DataVersion;
        // 今日在线时间（短时间统计）
        [ProtoMember(5)]
        public int TodayOnlineTime;
        // 总在线时间
        [ProtoMember(6)]
        public int TotalOnlineTime;
        // 创建时间
        [ProtoMember(7)]
        public DateTime CreatedTime;
        // 上次登录时间（跨天判定功能）
        [ProtoMember(8)]
        public DateTime LastLoginTime = DateTime.Now;
        // 上次登出时间（跨天判定功能）
        [ProtoMember(9)]
        public DateTime LastLogoutTime = DateTime.Now;
        // 玩家信用；未来会有异常行为而引起信用降低的功能（Credit scoring）
        [ProtoMember(11)]
        public int Credit;
        // 活跃类功能：更新时间
        [ProtoMember(12)]
        public DateTime LastRenewTime;
        // 统计功能：唯一机器码
        [ProtoMember(13)]
        public string UniqueCode;
        // 统计功能：累计登录天数
        [ProtoMember(14)]
        public int ContinuousLoginDay;
        // 未来功能：以零点计算为更新时间的功能
        [ProtoMember(15)]
        public DateTime LastRenewTime_Zero;

        /// <summary>
        /// Not stored: every GamerCoreData reports the same GlobalVar.MaxGamerLevel.
        /// </summary>
        public int MaxLevel { get { return GlobalVar.MaxGamerLevel; } }
    }

    /// <summary>
    /// Wraps a single item list; this is the list Gamer.CleanUp passes to ItemHelper.
    /// </summary>
    [ProtoContract]
    // 玩家物品功能
    public class GamerItemData
    {
        [ProtoMember(1)]
        public List<Item> ItemList = new List<Item>();
    }

    // 玩家任务功能
    [ProtoContract]
    public class GamerQuestData : IProgressUser<QuestProgress>
    {
        [ProtoMember(1)]
        public List<QuestProgress> ProgressList { get; set; }
        /// <summary>
        /// Fixed value that marks this owner as quest progress; it is not stored.
        /// </summary>
        public ProgressType ProgressType { get { return ProgressType.Quest; } }
        [ProtoMember(2)]
        public List<int> QuestHistory = new List<int>();     // 任务历史
        /// <summary>
        /// Has no tag, so it is never loaded and starts empty from the constructor.
        /// </summary>
        public Dictionary<string, List<int>> ProgressTrackTable { get; set; }

        /// <summary>
        /// Creates the two collections declared as properties, since properties here have no
        /// initializers.
        /// </summary>
        public GamerQuestData()
        {
            ProgressList = new List<QuestProgress>();
            ProgressTrackTable = new Dictionary<string, List<int>>();
        }
    }

    /// <summary>
    /// Holds VIP level and experience plus charge counters; DisplayVIPLevel and IsMonthVIP are
    /// worked out on each read from HideVIP and MonthVIPExpireTime.
    /// </summary>
    [ProtoContract]
    public class GamerVIPData : IExpUser
    {
        // 等级
        [ProtoMember(1)]
        public int Level { get; set; }
        // 经验
        [ProtoMember(2)]
        public int Exp { get; set; }
        // 隐藏VIP等级的功能（等级不可以隐藏，等级除权限外，还包括作为积分）
        [ProtoMember(3)]
        public bool HideVIP;
        // 累计充值人民币数
        [ProtoMember(4)]
        public int ChargedRMB;
        // 月卡到期时间
        [ProtoMember(5)]
        public DateTime MonthVIPExpireTime;
        // 累计获取商城专用消费币（注意跟Game.RMBTradable币不同，Game.RMBTradable币由其他活动奖励以及Admin提供）
        [ProtoMember(6)]
        public int GainRMB;
        // 累计消费的消费币
        [ProtoMember(7)]
        public int UsedRMB;
        // 未来功能：首次充值，追加首充功能
        [ProtoMember(8)]
        public int ChargeTimes;
        // 未来功能：首次充值，追加充值
        [ProtoMember(9)]
        public List<ChargeReward> ChargeRewardList = new List<ChargeReward>();
        // 未来功能：最后充值时间
        [ProtoMember(10)]
        public DateTime LastChargeTime = DateTime.MinValue;
        // 未来功能：可以轮询的充值功能
        [ProtoMember(11)]
        public Guid ChargeRewardResetKey = Guid.Empty;

        /// <summary>
        /// Cap read from GlobalVar.MaxVIPLevel, not stored.
        /// </summary>
        public int MaxLevel { get { return GlobalVar.MaxVIPLevel; } }
        // 展览VIP等级
        public int DisplayVIPLevel { get { return HideVIP ? 0 : Level; } }
        // 月卡判定
        public bool IsMonthVIP { get { return DateTime.Now <= MonthVIPExpireTime; } }
    }

    /// <summary>
    /// Factor defaults to 1, so a new entry multiplies by one unless it is set.
    /// </summary>
    [ProtoContract]
    public class ChargeReward
    {
        // 物品序号（用于活动产出）
        [ProtoMember(1)]
        public int Index;
        // 系数（倍数）
        [ProtoMember(2)]
        public double Factor = 1;
        // 数量（每日累计或其他，用于判定某些奖励数达到需要重新获得）
        [ProtoMember(3)]
        public int Number;
    }

    /// <summary>
    /// MaxHeroSlotNumber starts at GlobalVar.InitialHeroSlotNumber and NextEnergyRestoreTime at
    /// construction time. Tag 5 is not assigned, and tags 11 and 10 are declared out of order; the
    /// number identifies each field.
    /// </summary>
    [ProtoContract]
    public class GamerPvEData
    {
        // 体力
        [ProtoMember(1)]
        public int Energy;
        // 体力刷新时间
        [ProtoMember(2)]
        public DateTime NextEnergyRestoreTime = DateTime.Now;
        // 已消耗活力购买体力次数
        [ProtoMember(3)]
        public int DailyBuyEnergyTimes;
        // 攻略历史
        [ProtoMember(4)]
        public List<CampaignHistory> CampaignHistoryList = new List<CampaignHistory>();
        // 已获得英雄清单
        [ProtoMember(6)]
        public List<Hero> HeroList = new List<Hero>();
        // 已获得英雄栏位
        [ProtoMember(7)]
        public int MaxHeroSlotNumber = GlobalVar.InitialHeroSlotNumber;
        // 阵法队伍清单
        [ProtoMember(8)]
        public List<FormationGroup> FormationGroupList = new List<FormationGroup>();
        // 英雄图鉴
        [ProtoMember(9)]
        public List<HeroWiki> WikiList = new List<HeroWiki>();
        // 攻略神将挑战历史
        [ProtoMember(11)]
        public List<LegendHistory> LegendHistoryList = new List<LegendHistory>();
        // 保存战斗ID（战斗服务器检查用，如果BattleID不一致，则认定保存战斗信息有问题）
        [ProtoMember(10)]
        public Guid SaveBattleID;
        // 剩余复活次数
        [ProtoMember(12)]
        public int DailyReviveTimes;
        // 组号（相同组会互相支援）
        [ProtoMember(13)]
        public int GroupID;

        /// <summary>
        /// Empty: all defaults come from field initializers.
        /// </summary>
        public GamerPvEData()
        {
        }
    }

    /// <summary>
    /// NextOnlineRewardTime is an int, unlike the DateTime timing fields in the other sections.
    /// </summary>
    [ProtoContract]
    public class GamerActivityData
    {
        // 每日奖励：以在线时长为奖励的功能
        [ProtoMember(1)]
        public List<Reward> RewardList = new List<Reward>();
        // 每日奖励：统计每日领取次数的功能
        [ProtoMember(2)]
        public List<RewardHistory> RewardHistoryList = new List<RewardHistory>();
        // 累计活动统计
        [ProtoMember(3)]
        public List<ActivityHistory> ActivityHistoryList = new List<ActivityHistory>();
        // 每日在线奖励（倒计时）：已领取次数
        [ProtoMember(4)]
        public int DailyOnlineRewardTimes;
        // 每日在线奖励（倒计时）：距离下次奖励时间
        [ProtoMember(5)]
        public int NextOnlineRewardTime;
    }

    /// <summary>
    /// Same shape as GamerQuestData, but it reports ProgressType.SpecialActivity and tags only
    /// ProgressList.
    /// </summary>
    [ProtoContract]
    public class GamerSpecialActivityData : IProgressUser<SpecialActivityProgress>
    {
        [ProtoMember(1)]
        public List<SpecialActivityProgress> ProgressList { get; set; }
        public ProgressType ProgressType { get { return ProgressType.SpecialActivity; } }
        /// <summary>
        /// Has no tag, so it starts empty from the constructor after every load.
        /// </summary>
        public Dictionary<string, List<int>> ProgressTrackTable { get; set; }

        public GamerSpecialActivityData()
        {
            ProgressList = new List<SpecialActivityProgress>();
            ProgressTrackTable = new Dictionary<string, List<int>>();
        }
    }
    
    // 每个系统的抽卡信息
    [ProtoContract]
    public class DailyGachaData
    {
        // 玩家ID
        [ProtoMember(1)]
        public Guid GamerID;
        // 所属于系统ID
        [ProtoMember(2)]
        public int SpecialActivityID;
        // 奖项清单
        [ProtoMember(3)]
        public List<Item> RewardList = new List<Item>();
        // 获取时间
        [ProtoMember(4)]
        public DateTime GetTime;
        // 创建时间
        [ProtoMember(5)]
        public DateTime CreateTime;

        // 是否已经获取奖励
        public bool HasRewarded {
            // True whenever RewardList is empty, so an instance counts as rewarded once its list
            // is emptied, and also before any entries have been added.
            get { return RewardList.Count == 0; }
        }
    }

    // 特殊活动功能
    [ProtoContract]
    public class SpecialActivity
    {
        // 唯一ID
        [ProtoMember(1)]
        public Guid UniqueID;
        // 对应的系统
        [ProtoMember(2)]
        public int SpecialActivityID;
        // 更新状态（定时）
        [ProtoMember(3)]
        public ActivityStatus Status;
        // 开始时间
        [ProtoMember(4)]
        public DateTime StartTime;
        // 结束时间
        [ProtoMember(5)]
        public DateTime EndTime;
        // （有时会需要定时刷新）下次刷新时间
        [ProtoMember(6)]
        public DateTime NextRenewTime;
        // 优先级
        [ProtoMember(7)]
        public int Priority;
        // 缓存查询表
        [ProtoMember(8)]
        public List<string> VarTable = new List<string>();
        // 移除时间
        [ProtoMember(9)]
        public DateTime RemoveTime;
        // 是否允许领取奖励（影响该系统的显示，条件达到后，又显示恢复，但无法领取）
        [ProtoMember(10)]
        public bool EnableGetReward;
        // 排行榜信息（有这个说明数据已经计算）
        [ProtoMember(11)]
        public List<SpecialActivityRanking> RankingList = new List<SpecialActivityRanking>();
        
        // 系统数据（缓存）
        private SpecialActivitySource _activity;
        public SpecialActivitySource Data
        {
            get
            {
                // Reloads whenever the cached source fails SourceHelper.ValidateSource and
                // SpecialActivityID is positive; with an ID of 0 or less it returns the cached
                // value, which is null if nothing was ever loaded.
                if (!SourceHelper.ValidateSource<SpecialActivitySource>(_activity) && SpecialActivityID > 0)
                {
                    _activity = SourceCache<SpecialActivitySource>.GetSource(SpecialActivityID);
                }
                return _activity;
            }
        }

        // 状态刷新（状态判定时）
        public ActivityStatus RenewStatus()
        {
            // Status moves only forward, from Open to Ongoing to Closed, driven by the clock; any
            // other status is returned unchanged.
            if (Status == ActivityStatus.Open)
            {
                if (System.DateTime.Now >= StartTime)
                {
                    Status = ActivityStatus.Ongoing;
                }
            }

            // This check runs after the first one, so a status just set to Ongoing is tested
            // against EndTime in the same call: with StartTime 10:00, EndTime 12:00 and now 13:00,
            // an Open activity ends the call as Closed.
            if (Status == ActivityStatus.Ongoing)
            {
                if (System.DateTime.Now >= EndTime)
                {
                    Status = ActivityStatus.Closed;
                }
            }

            // Returns the stored field, so the result and later reads of Status agree.
            return Status;
        }
    }
    
    // 特殊活动排行榜
    [ProtoContract]
    public class SpecialActivityRanking
    {
        // 组
        [ProtoMember(1)]
        public int Group;
        // 唯一ID
        [ProtoMember(2)]
        public Guid UniqueID;
        // 玩家名字
        [ProtoMember(3)]
        public string Name;
        // 比较的数值（比较后会排序）
        [ProtoMember(4)]
        public int CompareValue;
    }
}
