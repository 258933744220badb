/*
 * Protobuf-serializable quest configuration with objectives, rewards, prerequisite and follow-up
 * quest ids, a redirection, a time window and VIP requirements. Localized texts (brief, accept,
 * complete and one text per objective) have no backing fields: they are loaded and saved through
 * TranslationHelper under short string keys. QuestProgress holds the objective progress and pause
 * flag for one quest, identified by SourceID. It resolves the matching QuestSource from
 * SourceCache on demand and uses that quest's DisplayTime and EndTime to decide whether it is
 * shown.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    /// <summary>
    /// 任务数据源
    /// </summary>
    [ProtoContract]
    public class QuestSource : ISource, IObjectiveUser, ILanguage
    {
        /// <summary>
        /// Every list and Redirection starts non-null, so callers such as LoadObjectiveText can
        /// iterate without null checks on a new instance.
        /// </summary>
        public QuestSource()
        {
            TextList = new List<TagText>();
            ObjectiveList = new List<Objective>();
            RewardList = new List<GameValue>();
            RewardItemList = new List<ItemReward>();
            RequireCompleteQuestList = new List<int>();
            NextQuestList = new List<int>();
            Redirection = new Redirection();
        }

        #region Properties

        [SourceField(Title = "任务编号")]
        [ProtoMember(1)]
        public int QuestID { get; set; }

        [SourceField(Title = "任务名称")]
        [ProtoMember(2)]
        public string Name { get; set; }

        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        [ProtoMember(3)]
        public List<TagText> TextList { get; set; }

        [SourceField(Title = "任务分类")]
        [ProtoMember(4)]
        public QuestType Type { get; set; }

        [SourceField(Title = "显示排序")]
        [ProtoMember(5)]
        public int SortOrder { get; set; }

        [SourceField(Title = "任务目标列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(Objective))]
        [ProtoMember(6)]
        public List<Objective> ObjectiveList { get; set; }

        [SourceField(Title = "奖励经验")]
        [ProtoMember(7)]
        public int RewardExp { get; set; }

        [SourceField(Title = "奖励值列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(GameValue))]
        [ProtoMember(8)]
        public List<GameValue> RewardList { get; set; }

        [SourceField(Title = "奖励物品列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(ItemReward))]
        [ProtoMember(9)]
        public List<ItemReward> RewardItemList { get; set; }

        /// <summary>
        /// These are plain quest ids; unlike the entity lists, this List&lt;int&gt; declares no
        /// SerializeType.
        /// </summary>
        [SourceField(Title = "需求完成任务列表")]
        [ProtoMember(10)]
        public List<int> RequireCompleteQuestList { get; set; }

        [SourceField(Title = "后续任务列表", Note = "完成后直接解锁后续任务")]
        [ProtoMember(11)]
        public List<int> NextQuestList { get; set; }

        [SourceField(Title = "跳转至", SerializeType = SerializeType.ISourceEntity, Type = typeof(Redirection))]
        [ProtoMember(12)]
        public Redirection Redirection { get; set; }

        [SourceField(Title = "显示时间")]
        [ProtoMember(13)]
        public int DisplayTime { get; set; }

        [SourceField(Title = "起始时间")]
        [ProtoMember(14)]
        public int StartTime { get; set; }

        [SourceField(Title = "结束时间")]
        [ProtoMember(15)]
        public int EndTime { get; set; }

        [SourceField(Title = "需求VIP等级")]
        [ProtoMember(16)]
        public int RequireVIPLevel { get; set; }

        [SourceField(Title = "需求月卡")]
        [ProtoMember(17)]
        public bool RequireMonthVIP { get; set; }

        [SourceField(Title = "唯一标识", Note = "相同唯一标识的任务只会拥有一个")]
        [ProtoMember(18)]
        public string UniqueID { get; set; }

        [SourceField(Title = "是否服务器配置")]
        [ProtoMember(19)]
        public bool IsServerConfig { set; get; }

        /// <summary>
        /// SourceStatus is not a ProtoMember, so it is not part of the protobuf payload.
        /// </summary>
        [SourceField(Order = 0, Title = "发布状态")]
        public SourceStatus SourceStatus { get; set; }

        #endregion


        #region ISource members

        /// <summary>
        /// SourceID is an alias for QuestID.
        /// </summary>
        public int SourceID
        {
            get { return QuestID; }
            set { QuestID = value; }
        }

        public string SourceName
        {
            get { return Name; }
        }

        public int SourceVersion { get; set; }

        public void Initialize()
        {
        }

        #endregion 

        /// <summary>
        /// Brief, AcceptText and CompleteText use the keys B, AT and CT, and objective texts use O
        /// followed by an index, so a new text key must not collide with these.
        /// </summary>
        public string Brief
        {
            get { return TranslationHelper.LoadText(this, "B"); }
            set { TranslationHelper.SaveText(this, "B", value); }
        }

        public string AcceptText
        {
            get { return TranslationHelper.LoadText(this, "AT"); }
            set { TranslationHelper.SaveText(this, "AT", value); }
        }

        public string CompleteText
        {
            get { return TranslationHelper.LoadText(this, "CT"); }
            set { TranslationHelper.SaveText(this, "CT", value); }
        }

        /// <summary>
        /// Texts are matched by position: objective 0 gets key "O0" and objective 2 gets "O2", so
        /// reordering or removing objectives changes which saved text each objective receives.
        /// </summary>
        public void LoadObjectiveText()
        {
            for(var i=0; i<ObjectiveList.Count; i++)
            {
                ObjectiveList[i].Text = TranslationHelper.LoadText(this, "O" + i);
            }
        }

        /// <summary>
        /// This mirrors LoadObjectiveText with the same index-based keys; call it while the list is
        /// still in the order its texts belong to.
        /// </summary>
        public void SaveObjectiveText()
        {
            for (var i = 0; i < ObjectiveList.Count; i++)
            {
                TranslationHelper.SaveText(this, "O" + i, ObjectiveList[i].Text);
            }
        }

        /// <summary>
        /// True only when StartTime is strictly below EndTime. For example, 100 and 200 give true,
        /// while equal values, both 0, give false.
        /// </summary>
        public bool HasTimeLimit
        {
            get { return StartTime < EndTime; }
        }
    }

    /// <summary>
    /// 任务进度
    /// </summary>
    [ProtoContract]
    public class QuestProgress : IProgress
    {
        /// <summary>
        /// Starts with an empty objective list so a new progress record can be filled in without a
        /// null check.
        /// </summary>
        public QuestProgress()
        {
            ObjectiveList = new List<ProgressObjective>();
        }

        #region Properties

        [ProtoMember(1)]
        public int SourceID { get; set; }

        [ProtoMember(2)]
        public List<ProgressObjective> ObjectiveList { get; set; }

        [ProtoMember(3)]
        public bool IsPause { get; set; }

        #endregion 

        private QuestSource _quest;
        public QuestSource Data
        {
            get
            {
                // Same pattern as the other on-demand lookups: the fetch reruns while the cached
                // quest fails ValidateSource, and is skipped when SourceID is 0 or less.
                if (!_quest.ValidateSource() && SourceID > 0)
                {
                    _quest = SourceCache<QuestSource>.GetSource(SourceID);
                }

                return _quest;
            }
        }

        /// <summary>
        /// 判断是否需要展示
        /// </summary>
        public bool IsDisplay
        {
            get
            {
                // The window runs from DisplayTime to EndTime rather than StartTime, so a quest
                // can be shown before it starts; a null Data here throws NullReferenceException.
                return DateTimeHelper.IsBetween(DateTime.Now, Data.DisplayTime, Data.EndTime);
            }
        }
    }
}
