/*
 * Gathers the server-wide state persisted through protobuf: activities, campaigns, special
 * activities, versioned announcements, permissions, timed shops and quests, bans, server
 * variables, charge rewards and logs, gacha entries and charge records. AllowDEBUGList is the only
 * ServerData member without a ProtoMember, so it is never stored. The nested types are list
 * entries. ServerShop and ServerQuest bind a source ID to a start and end window with a lazy
 * SourceCache lookup. ServerDropRate holds rate and loop changes, ServerGachaData links a GachaID
 * to drop group IDs and Vars, and ServerChargeData records one charge with a refund flag.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// 服务器配置信息
    /// </summary>
    [ProtoContract]
    public class ServerData
    {
        #region Properties (17)

        [ProtoMember(1)]
        public List<Activity> ActivityList = new List<Activity>();

        /// <summary>
        /// 战役数据列表
        /// </summary>
        [ProtoMember(2)]
        public List<CampaignEntry> CampaignEntryList = new List<CampaignEntry>();

        /// <summary>
        /// 额外的活动列表
        /// </summary>
        [ProtoMember(3)]
        public List<SpecialActivity> SpecialActivityList = new List<SpecialActivity>();

        /// <summary>
        /// Starts at DateTime.MinValue, earlier than any real timestamp, until it is set.
        /// </summary>
        [ProtoMember(4)]
        public DateTime LastRenewTime = DateTime.MinValue;

        [ProtoMember(5)]
        public List<Announcement> AnnouncementList = new List<Announcement>();

        /// <summary>
        /// A plain counter stored next to AnnouncementList; nothing here changes it.
        /// </summary>
        [ProtoMember(6)]
        public int AnnouncementVersion;

        [ProtoMember(7)]
        public List<GamePermission> PermissionList = new List<GamePermission>();

        [ProtoMember(8)]
        public List<ServerShop> ShopList = new List<ServerShop>();

        /// <summary>
        /// Entries are BanInfo, whose IsRemovable tells which ones no longer apply.
        /// </summary>
        [ProtoMember(9)]
        public List<BanInfo> BanList = new List<BanInfo>();

        [ProtoMember(10)]
        public ServerVar Var = new ServerVar();

        [ProtoMember(11)]
        public List<ChargeReward> ChargeRewardList = new List<ChargeReward>();

        /// <summary>
        /// Guid.Empty until a reset key is assigned.
        /// </summary>
        [ProtoMember(12)]
        public Guid ChargeRewardResetKey = Guid.Empty;

        [ProtoMember(13)]
        public List<string> ChargeLogList = new List<string>();

        [ProtoMember(14)]
        public List<DailyGachaData> DailyGachaList = new List<DailyGachaData>();

        [ProtoMember(15)]
        public List<ServerGachaData> GachaList = new List<ServerGachaData>();

        [ProtoMember(16)]
        public List<ServerQuest> QuestList = new List<ServerQuest>();

        [ProtoMember(17)]
        public List<ServerChargeData> ChargeDataList = new List<ServerChargeData>();

        /// <summary>
        /// Not a ProtoMember, so it starts empty after every load.
        /// </summary>
        public List<string> AllowDEBUGList = new List<string>();

        #endregion Properties
    }

    /// <summary>
    /// 服务器专属变量
    /// </summary>
    [ProtoContract]
    public class ServerVar
    {
        #region Properties (3)

        /// <summary>
        /// Two chance values held as ints; their scale is not defined here.
        /// </summary>
        [ProtoMember(1)]
        public int UpgradeSkillIncreaseChance1;

        [ProtoMember(2)]
        public int UpgradeSkillIncreaseChance2;

        [ProtoMember(3)]
        public List<ServerDropRate> DropRateList = new List<ServerDropRate>();

        #endregion Properties
    }

    [ProtoContract]
    public class ServerShop
    {
        #region Fields (1)

        /// <summary>
        /// Not serialized; refetched from ShopID on demand.
        /// </summary>
        private ShopSource _data;

        #endregion Fields

        #region Properties (5)

        [ProtoMember(1)]
        public int ShopID;

        [ProtoMember(2)]
        public DateTime StartTime;

        [ProtoMember(3)]
        public DateTime EndTime;

        public ShopSource Data
        {
            get
            {
                // Fetches only when the cached source fails validation and ShopID is positive.
                if (SourceHelper.ValidateSource(_data) == false && ShopID > 0)
                {
                    _data = SourceCache<ShopSource>.GetSource(ShopID);
                }

                return _data;
            }
        }

        /// <summary>
        /// 是否已经失效
        /// </summary>
        public bool HasExpired
        {
            get
            {
                // The EndTime test is inclusive: an EndTime equal to now already counts as
                // expired. StartTime is not consulted, so a window that has not yet begun is not
                // expired.
                return DateTime.Now >= EndTime;
            }
        }

        #endregion Properties
    }

    [ProtoContract]
    public class ServerQuest
    {
        #region Fields (1)

        private QuestSource _data;

        #endregion Fields

        #region Properties (3)

        [ProtoMember(1)]
        public int QuestID;

        [ProtoMember(2)]
        public DateTime StartTime;

        [ProtoMember(3)]
        public DateTime EndTime;

        public QuestSource Data
        {
            get
            {
                if (SourceHelper.ValidateSource(_data) == false && QuestID > 0)
                {
                    _data = SourceCache<QuestSource>.GetSource(QuestID);
                }

                return _data;
            }
        }

        /// <summary>
        /// 是否已经失效
        /// </summary>
        public bool HasExpired
        {
            get
            {
                // Same inclusive EndTime test as ServerShop.HasExpired, with StartTime likewise
                // ignored.
                return DateTime.Now >= EndTime;
            }
        }

        #endregion Properties
    }

    [ProtoContract]
    public class ServerDropRate
    {
        #region Properties (7)

        [ProtoMember(1)]
        public DropRateType Type;

        [ProtoMember(2)]
        public int ID;

        [ProtoMember(3)]
        public int ChangedRate;

        [ProtoMember(4)]
        public int ChangedLoop;

        /// <summary>
        /// StartTime and EndTime here are ints, not DateTime values as in ServerShop and
        /// ServerQuest.
        /// </summary>
        [ProtoMember(5)]
        public int StartTime;

        [ProtoMember(6)]
        public int EndTime;

        [ProtoMember(7)]
        public int RelatedSpecialActivityID;

        #endregion Properties
    }

    [ProtoContract]
    public class ServerGachaData
    {
        #region Properties (4)

        [ProtoMember(1)]
        public int GachaID;

        [ProtoMember(2)]
        public int ItemDropGroupID;

        [ProtoMember(3)]
        public int FirstItemDropGroupID;

        /// <summary>
        /// A plain string, like Gacha.Vars.
        /// </summary>
        [ProtoMember(4)]
        public string Vars;

        #endregion Properties
    }

    [ProtoContract]
    public class ServerChargeData
    {
        #region Properties (4)

        [ProtoMember(1)]
        public Guid GamerID;

        [ProtoMember(2)]
        public int ChargeRMB;

        [ProtoMember(3)]
        public DateTime ChargeTime;

        [ProtoMember(4)]
        public bool HasRefund;

        #endregion Properties
    }
}
