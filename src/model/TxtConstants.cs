/*
 * Holds the game's fixed Simplified Chinese interface text as public fields on one class, so
 * screens and dialogs can read their wording from a single place. Most entries are static readonly
 * strings, seven are const, and seven are string arrays whose positions carry meaning. Many values
 * are whole messages. Others are fragments ending in a comma, particle or unit that only read
 * correctly when joined with numbers, names or other fields. Several contain {0} placeholders
 * meant for string.Format. The class has no methods and does no checking; every value is fixed in
 * its initializer.
 */
namespace model
{
	/// <summary>
	/// Every member is static, either const or static readonly, so callers read fields through the
	/// type name and never need an instance. The static readonly fields are set once, when the type
	/// is first used. Const values are fixed at compile time.
	/// </summary>
	public class TxtConstants
	{
		/// <summary>
		/// Const rather than static readonly, so these numerals can appear in switch case labels
		/// and attribute arguments, which a static readonly string cannot. The series stops at the
		/// third numeral, so there is no field for four or above.
		/// </summary>
		public const string TXT_CHINESENUM1 = "壹";

		public const string TXT_CHINESENUM2 = "贰";

		public const string TXT_CHINESENUM3 = "叁";

		public static readonly string TXT_NOT_ENGOUGH_UNIT = "请建造作战单位去战场！";

		public static readonly string TXT_RESEARCHCENTER_WORKING = "研究所正在工作中";

		public static readonly string TXT_HERO_RESEARCHING = "武将正在强化中";

		/// <summary>
		/// Ends with a full-width comma, so it is the first half of a sentence rather than a
		/// complete message. A resource name can go before it and a clause such as
		/// TXT_NOT_ENGOUGH_MAXRESOURCE_SUB after it.
		/// </summary>
		public static readonly string TXT_NOT_ENGOUGH_MAXRESOURCE = "上限不足，";

		/// <summary>
		/// Four resource names in a fixed order: silver, grain, wine, gems. The next array uses the
		/// same order, with the matching storage building at each index, so index 1 gives 粮草 here
		/// and 粮仓 there. Reordering one array without the other breaks that pairing. readonly only
		/// stops the field from pointing at a different array. The elements can still be
		/// reassigned, and any such change is seen by every reader.
		/// </summary>
		public static readonly string[] TXT_NOT_ENGOUGH_MAXRESOURCE_TYPE = new string[]
		{
			"银两",
			"粮草",
			"烈酒",
			"宝石"
		};

		/// <summary>
		/// Holds Chinese storage-building names, each aligned with the resource at the same index
		/// in TXT_NOT_ENGOUGH_MAXRESOURCE_TYPE: 银库 for silver, 粮仓 for grain, 酒缸 for wine. The last
		/// slot repeats 宝石, which keeps both arrays four long so any index from 0 to 3 is valid in
		/// each. Index 4 or above throws IndexOutOfRangeException.
		/// </summary>
		public static readonly string[] TXT_NOT_ENGOUGH_MAXRESOURCE_EN = new string[]
		{
			"银库",
			"粮仓",
			"酒缸",
			"宝石"
		};

		/// <summary>
		/// Has no object at the end. A building name completes it, for example this text plus 粮仓
		/// gives 请建造或升级更多粮仓.
		/// </summary>
		public static readonly string TXT_NOT_ENGOUGH_MAXRESOURCE_SUB = "请建造或升级更多";

		public static readonly string TXT_NETWORK_NO_RESPONSE = "网络无响应，请检查网络情况后，重新连接。";

		public static readonly string TXT_ACH_FINISH = "此成就已达成！";

		public static readonly string TXT_NOT_ENGOUGH_MAXRESOURCE_GETREWARD = "资源容量不足，超出上限的部分将无法获得，确定要领取吗？";

		public static readonly string TXT_NOT_ENGOUGH_MAXROOM_GETHERO = "酒肆的容量不足，无法领取新的武将。";

		public static readonly string TXT_NOT_ENOUGH_ENERGY = "没有足够的体力！";

		public static readonly string TXT_NOT_ENOUGH_WINE = "酒资源不足";

		public static readonly string TXT_NO_STORY = "关卡不存在！";

		public static readonly string TXT_BUYRESOURCE = "购买资源";

		public static readonly string TXT_BUYWORKERCD = "购买工人完工时间";

		public static readonly string TXT_DISCONNECT = "连接已断开，请重新登录！";

		public static readonly string TXT_BUY_ARENA_ENERGY = "是否恢复挑战次数？";

		public static readonly string TXT_BUY_ARENA_ENERGY_TITLE = "回复挑战次数";

		public static readonly string TXT_BUY_PHY_TITLE = "回复体力";

		public static readonly string TXT_NOT_ENGOUGH_RESOURCE = "资源不足";

		public static readonly string TXT_PLEASECHOOSEMERGEHERO = "请选择升级武将";

		public static readonly string TXT_PLEASECHOOSEMERGEMAT = "请选择升级素材";

		public static readonly string TXT_CAN_PROMOTE = "可进阶";

		public static readonly string TXT_CAN_ADVANCE = "可进化";

		public static readonly string TXT_NEW_EQUIPMENT = "新装备";

		public static readonly string TXT_REQUIRE_LEVEL = "需求等级";

		public static readonly string TXT_HAVE = "拥有";

		public static readonly string TXT_JIAN = "件";

		/// <summary>
		/// The arena hint fields from here to TXT_ARENA_HINT_EX are sentence pieces, not messages:
		/// a possessive 的, lane phrases ending in the passive 被, kill verbs, and a closing
		/// full-width exclamation mark. For example, name A + TXT_ARENA_HINT_UPWAY + name B +
		/// TXT_ARENA_HINT_BREAK reads A的上路被B突破了！. If you edit one piece, check that the joins still
		/// read as a sentence.
		/// </summary>
		public static readonly string TXT_ARENA_HINT_BREAK = "突破了！";

		public static readonly string TXT_ARENA_HINT_UPWAY = "的上路被";

		public static readonly string TXT_ARENA_HINT_MWAY = "的中路被";

		public static readonly string TXT_ARENA_HINT_DOWNWAY = "的下路被";

		public static readonly string TXT_ARENA_HINT_KILL = "完成单杀";

		public static readonly string TXT_ARENA_HINT_DKILL = "完成双杀";

		public static readonly string TXT_ARENA_HINT_TKILL = "完成三杀";

		public static readonly string TXT_ARENA_HINT_DE = "的";

		public static readonly string TXT_ARENA_HINT_JI_SHA_LE = "击杀了";

		public static readonly string TXT_ARENA_HINT_EX = "！";

		public static readonly string TXT_ARENA_LOSE = string.Empty;

		/// <summary>
		/// Relative-time pieces. The unit forms 天前, 小时前 and 分钟前 follow a number, so 3 +
		/// TXT_DAY_BEFORE gives 3天前. 昨天, 前天 and 刚刚 stand alone and take no number.
		/// </summary>
		public static readonly string TXT_DAY_BEFORE = "天前";

		public static readonly string TXT_DAY_BEFORE_TWO = "前天";

		public static readonly string TXT_DAY_BEFORE_ONE = "昨天";

		public static readonly string TXT_HOUR_BEFORE = "小时前";

		public static readonly string TXT_MINUTE_BEFORE = "分钟前";

		public static readonly string TXT_JUST_NOW = "刚刚";

		/// <summary>
		/// Nineteen building descriptions with suffixes 00 through 18 and none missing. They are
		/// separate fields rather than an array, so a new description needs a new field, and
		/// nothing can loop over them without naming each one. These sentences end with an ASCII
		/// period rather than the full-width 。 used in most other messages here.
		/// </summary>
		public static readonly string TXT_BUILDINFO_00 = "城中的核心建筑，督府的等级决定了你可以修建的各种其它建筑的数量和规模.";

		public static readonly string TXT_BUILDINFO_01 = "城墙是最基本的防御设施.升级城墙可以提升其防御力.";

		public static readonly string TXT_BUILDINFO_02 = "箭塔射程比火炮更远，并且可以对空攻击.";

		public static readonly string TXT_BUILDINFO_03 = "银矿为你的城镇提供白银资源.升级银矿可以提高白银出产的速度，以及银矿的白银容量.";

		public static readonly string TXT_BUILDINFO_04 = "农田为你的城镇提供粮草资源.升级农田可以提高粮草出产的速度，以及农田的粮草容量.";

		public static readonly string TXT_BUILDINFO_05 = "训练新兵的地方，等级提高可以解锁更多种类的士兵.";

		public static readonly string TXT_BUILDINFO_06 = "在兵屯中训练完成的士兵和武将都会在校场整备待命.校场的等级越高、数量越多，你的军队规模就越大.";

		public static readonly string TXT_BUILDINFO_07 = "储藏白银的建筑.升级银库可以提高其容量.";

		public static readonly string TXT_BUILDINFO_08 = "囤积粮草的建筑.升级粮仓可以提高其容量.";

		public static readonly string TXT_BUILDINFO_09 = "酿酒厂为你的城镇提供烈酒资源.升级酿酒厂可以提高烈酒出产的速度，以及酿酒厂的烈酒容量.烈酒是最为珍贵的资源，雇佣武将、升级武将均需要消耗烈酒.";

		public static readonly string TXT_BUILDINFO_10 = "存放烈酒的建筑.升级酒缸可以提高其容量.";

		public static readonly string TXT_BUILDINFO_11 = "工欲善其事，必先利其器.你可以在铁匠铺中研究新的装备，提高士兵和武将的战斗力.";

		public static readonly string TXT_BUILDINFO_12 = "投石机可以将沉重的巨石投掷到极远的距离，对落点周围的敌人造成范围伤害，但是它无法攻击靠得太近的敌人.";

		public static readonly string TXT_BUILDINFO_13 = "针对地面部队设置的陷阱，上覆草土，内埋利器，人马陷入后必不得脱.";

		public static readonly string TXT_BUILDINFO_14 = "内盛火药的铁制火器，身粗口小，安上引信后可埋入土内，人员踩踏便会引爆，威力极大.";

		public static readonly string TXT_BUILDINFO_15 = "飞来峰可以将闪电能量集中在水晶中，释放出去攻击敌人.";

		public static readonly string TXT_BUILDINFO_16 = "火炮的攻击力较高，但是只能攻击地面单位.";

		public static readonly string TXT_BUILDINFO_17 = "盟友派来的援军驻扎在这里，可以参与防守或出战掠夺.";

		public static readonly string TXT_BUILDINFO_18 = "这里是工匠的住所，建造更多的工棚可以增加同时建造的建筑数量.";

		public static readonly string TXT_EVERYHOUR = "每小时";

		/// <summary>
		/// Nine unit descriptions with suffixes 0 through 8, again separate fields with no array
		/// behind them. Like the building texts, their sentences close with an ASCII period.
		/// </summary>
		public static readonly string TXT_SOLDIER_0 = "手持长矛的步卒是最基本的兵种，攻防能力均衡.";

		public static readonly string TXT_SOLDIER_1 = "远程兵种，可以攻击城墙后面的建筑，但是由于无法披甲，所以防御能力相当薄弱.";

		public static readonly string TXT_SOLDIER_2 = "啸聚山林，嗜财如命，以生产和存放各类资源的建筑为优先目标.";

		public static readonly string TXT_SOLDIER_3 = "攻防速度俱佳的进攻性单位，但价格比较贵.";

		public static readonly string TXT_SOLDIER_4 = "专门破坏城墙的单位，移动速度很慢.";

		public static readonly string TXT_SOLDIER_5 = "从天上攻击的单位，飞行速度比较慢.";

		public static readonly string TXT_SOLDIER_6 = "可以使用法术攻击成片的敌人，但很脆弱.";

		public static readonly string TXT_SOLDIER_7 = "舞娘没有攻击力，但可以回复我方单位的生命.飞行单位.";

		public static readonly string TXT_SOLDIER_8 = "拥有骑兵的防御和移动速度的远程单位，可以对空.";

		/// <summary>
		/// A bare unit suffix that follows a number, so 5 + TXT_LEVEL gives 5级.
		/// </summary>
		public static readonly string TXT_LEVEL = "级";

		public static readonly string TXT_RESEARCHSOLDIER = "部队强化";

		public static readonly string TXT_RESEARCHHERO = "武将强化";

		public static readonly string TXT_RESEARCHMAGIC = "奇术强化";

		public static readonly string TXT_MAGIC = "奇术";

		public static readonly string TXT_CLANLIST = "公会列表";

		public static readonly string TXT_CLAN = "公会";

		public static readonly string TXT_CREATECLAN = "创建公会";

		public static readonly string TXT_CLANAPPROVAL = "审批入会";

		public static readonly string TXT_CLANMANAGEMENT = "公会管理";

		public static readonly string TXT_ACHIEVEMENT = "成就";

		public static readonly string TXT_CANTDO = "操作无效";

		public static readonly string TXT_NOWORKER = "所有工人正在工作";

		public static readonly string TXT_NOGEM = "宝石不足，请补充宝石";

		/// <summary>
		/// Duration unit suffixes. A countdown of 3725 seconds splits into 1 hour, 2 minutes and 5
		/// seconds (3600 + 120 + 5). Joined with these fields it reads 1小时2分5秒.
		/// </summary>
		public static readonly string TXT_DAY = "天";

		public static readonly string TXT_HOUR = "小时";

		public static readonly string TXT_MINUTE = "分";

		public static readonly string TXT_SECOND = "秒";

		public static readonly string TXT_REPLAY = "战斗日志";

		public static readonly string TXT_MESSAGE = "消息";

		public static readonly string TXT_EXCHANGEREWARD = "兑换奖励";

		/// <summary>
		/// Label ending in an ASCII colon, with the value placed after it. Other labels in this
		/// class, such as the TXT_INFO_ group, use the full-width ： instead.
		/// </summary>
		public static readonly string TXT_BUILDNEEDTIME = "建造时间:";

		public static readonly string TXT_EXP = "经验值";

		public static readonly string TXT_LEVELUP = "恭喜你升级了，体力全回复！";

		public static readonly string TXT_LEVELUPTITLE = "升级了";

		public static readonly string TXT_PHYMAX = "体力全回复";

		public static readonly string TXT_LEVELUPTO = "等级提升至";

		public static readonly string TXT_PHYUPTO = "最大体力提升至";

		public static readonly string TXT_LEVELNAMEIS = "当前官衔为";

		public static readonly string TXT_GETEXP = "获得经验";

		public static readonly string TXT_BUY = "购买";

		public static readonly string TXT_DEFAULT_ALLIY = "反董卓联盟";

		public static readonly string TXT_DEFAULT_ENEMY = "董卓军";

		public static readonly string TXT_EVENTNAME = "活动关卡";

		public static readonly string TXT_STORY_HUANGJIN = "黄巾之乱";

		public static readonly string TXT_STORY_LUOYANG = "火烧洛阳";

		public static readonly string TXT_STORY_XINYE = "火烧新野";

		public static readonly string TXT_STORY_CHIBI = "赤壁之战";

		public static readonly string TXT_CONFIG = "设置";

		public static readonly string TXT_RANKLIST = "玩家排行榜";

		/// <summary>
		/// Four speed grades, from slowest to fastest. They are separate fields, so the choice of
		/// grade for a numeric speed is made outside this class.
		/// </summary>
		public static readonly string TXT_SLOW = "慢";

		public static readonly string TXT_ORDINARY = "一般";

		public static readonly string TXT_FAST = "快";

		public static readonly string TXT_VERYFAST = "很快";

		public static readonly string TXT_NEED = "需要";

		public static readonly string TXT_BARRACK = "兵营";

		public static readonly string TXT_BASE = "督府";

		public static readonly string TXT_RESEACH = "铁匠铺";

		/// <summary>
		/// Connecting words meant to sit between a building name and a target level. For example, 将
		/// + TXT_BARRACK + 升级到 + 3 + TXT_LEVEL gives 将兵营升级到3级.
		/// </summary>
		public static readonly string TXT_WILL = "将";

		public static readonly string TXT_UPGRADE_TO = "升级到";

		public static readonly string TXT_ADDBLOOD = "恢复值:";

		public static readonly string TXT_BAGUA = "八卦炉";

		public static readonly string TXT_LINGSTONE = "聚灵石";

		public static readonly string TXT_HURT = "伤害";

		public static readonly string TXT_SPEND = "花费";

		public static readonly string TXT_PLAYERLEVEL = "官衔";

		public static readonly string TXT_WENCHEN = "文臣";

		public static readonly string TXT_WUJIANG = "武将";

		public static readonly string TXT_WUJIANGCARD = "武将卡";

		public static readonly string TXT_ATTACKREPORT = "主公，我们遭到了攻击";

		public static readonly string TXT_AGO = "前";

		public static readonly string TXT_OVERBATTLE = "结束战斗？";

		public static readonly string TXT_SURRENDER = "撤退？";

		public static readonly string TXT_QOVERBATTLE = "确定要结束战斗吗？";

		public static readonly string TXT_QSURRENDER = "确定要撤退吗？";

		public static readonly string TXT_YES = "确定";

		public static readonly string TXT_NO = "取消";

		public static readonly string TXT_CONNECTAGAIN = "重新连接";

		public static readonly string TXT_CONNECTTIPS = "亲，您的网络不给力哦！";

		/// <summary>
		/// Holds the same text as TXT_CONNECTAGAIN, but the two are independent fields. Editing one
		/// does not change the other.
		/// </summary>
		public static readonly string TXT_CONNECTBROKEN = "重新连接";

		/// <summary>
		/// Brackets a count. 还剩 + 3 + TXT_NUMBER gives 还剩3个.
		/// </summary>
		public static readonly string TXT_SURPLUS = "还剩";

		public static readonly string TXT_NUMBER = "个";

		public static readonly string TXT_TAVERN = "酒肆";

		public static readonly string TXT_HEROFOODMAX = "素材已满";

		public static readonly string TXT_PLEASECHOOSEHERO = "请选择要合成的武将";

		public static readonly string TXT_PLEASECHOOSEEVOHERO = "请选择要进化的武将";

		public static readonly string TXT_PLEASECHOOSEHEROFOOD = "请选择素材";

		public static readonly string TXT_PACKEGMAX = "背包已满";

		public static readonly string TXT_EAT = "合成";

		public static readonly string TXT_GACHA = "招募";

		public static readonly string TXT_HEROMAX = "不能继续放置英雄";

		public static readonly string TXT_PLEASECHOOSEENEMY = "请选择对手";

		public static readonly string TXT_ABOUT = "关于我们";

		public static readonly string TXT_WORKERCOLD = "工匠冷却状态";

		public static readonly string TXT_BATTLESTARTTIME = "开战倒计时:";

		public static readonly string TXT_BATTLEOVERTIME = "战斗倒计时:";

		public static readonly string TXT_MISSION = "任务";

		public static readonly string TXT_DELETEMAIL = "删除邮件";

		public static readonly string TXT_QDELETEMAIL = "确定要删除此邮件吗？";

		/// <summary>
		/// Ends with a comma, so it only forms a full warning about an unclaimed reward when a
		/// further clause, such as the question in TXT_QDELETEMAIL, follows it.
		/// </summary>
		public static readonly string TXT_QDELETEMAILWITHREWARD = "您还有奖励未领取，";

		public static readonly string TXT_RESOURCEREWARD = "资源奖励";

		public static readonly string TXT_RESOURCEFULL = "资源已满";

		public static readonly string TXT_QRESOURCEFULL = "资源建筑已满，是否仍要领取？";

		public static readonly string TXT_SOLDIERSQUAREFULL = "校场已经满！升级或建造新的校场以容纳更多士兵！";

		public static readonly string TXT_EATTINGHERO = "不能选择合成中的武将";

		public static readonly string TXT_LEVELMAX = "等级已满";

		public static readonly string TXT_SKILLCANUP = "该武将特技有几率提升等级";

		public static readonly string TXT_HEROLV_NOT_ENOUGH = "武将等级未满足进化条件";

		public static readonly string TXT_HEROFOOD_NOT_ENOUGH = "缺少进化素材";

		public static readonly string TXT_NO_CANEVO_HERO = "没有可以进化的英雄";

		public static readonly string TXT_ARENA_REWARD = "挑战完成后领取";

		public static readonly string TXT_ARENA_REWARD_SUCCESS = "挑战奖励领取成功";

		public static readonly string TXT_ARENA_REWARD_FAIL = "挑战奖励领取失败";

		public static readonly string TXT_BATTLEREPORT = "战斗记录";

		public static readonly string TXT_LEVEL_NOT_ENOUGH_HH = "等级不足";

		public static readonly string TXT_HEROFOOD_NOT_ENOUGH_HH = "素材不足";

		public static readonly string TXT_CAN_EVO = "可进化";

		public static readonly string TXT_BE_USED = "使用中";

		public static readonly string TXT_REFRESH_ENEMY = "刷新对手";

		public static readonly string TXT_REFRESH_MESS = "刷新对手会清除之前的对战记录,确定刷新吗？";

		public static readonly string TXT_SAVE_FORMATION = "保存阵型";

		public static readonly string TXT_MES_SAVE_FORMATION = "阵型未保存，是否保存阵型？";

		/// <summary>
		/// These hero stat labels end in an ASCII colon, and the number goes after them.
		/// </summary>
		public static readonly string TXT_RARITY = "星级:";

		public static readonly string TXT_HEROLEVEL = "等级:";

		public static readonly string TXT_HEROATK = "攻击:";

		public static readonly string TXT_HEROLIFE = "生命:";

		public static readonly string TXT_NULL = "无";

		public static readonly string TXT_FINISH = "完成";

		public static readonly string TXT_SELECT_SAMESKILLFOOD = "选择与武将有相同特技的素材，有几率提升武将的特技等级.";

		public static readonly string TXT_BUY_HEROROOM = "你可以购买更多空间容纳新的武将";

		public static readonly string TXT_PRESS_CHECKINFO = "点击可查看详细信息";

		public static readonly string TXT_SELLHERO = "选择要出售的武将,点击确定";

		public static readonly string TXT_SELLHERO_CAN_GETWINE = "出售武将可获得烈酒";

		public static readonly string TXT_EATHERO = "选择您要合成的英雄，点击确定。";

		public static readonly string TXT_HEROFOOD = "选择您要合成的素材，点击确定。";

		public static readonly string TXT_DAILYPOINT = "每日奖励";

		public static readonly string TXT_YOU = "您";

		public static readonly string TXT_YOUBE = "您被";

		public static readonly string TXT_PUSHDOWN = "击败了";

		public static readonly string TXT_RANK = "排名";

		public static readonly string TXT_SCORE = "分数";

		public static readonly string TXT_RANKUP = "排名提升了";

		public static readonly string TXT_RANKDOWN = "排名下降了";

		public static readonly string TXT_CHALLENGE = "挑战";

		public static readonly string TXT_FORMATION = "阵形";

		public static readonly string TXT_MYNAME = "我的名字";

		public static readonly string TXT_GaChaFail = "招募失败";

		public static readonly string TXT_SETFOMATIONFIRT = "无法挑战，请先设置阵型。";

		/// <summary>
		/// Differs from TXT_NOT_ENOUGH_ARENA_POINTS only by the closing 。. They are separate fields
		/// and are not kept in step.
		/// </summary>
		public static readonly string TXT_NOTENGOUGHARENAPOINT = "没有足够的勋章。";

		public static readonly string TXT_CHALLENGE_REBORNTIME = "挑战回复时间";

		public static readonly string TXT_REWARD_BEENGET = "奖励已领取";

		public static readonly string TXT_USEGEM = "花费钻石";

		public static readonly string TXT_GEM = "钻石";

		/// <summary>
		/// Question prefix that needs an amount and a currency after it, for example 确定花费 + 50 +
		/// TXT_GEM gives 确定花费50钻石. TXT_QUSEARENAPOINTS holds identical text for the medal currency,
		/// and TXT_POINT repeats TXT_ARENAPOINTS.
		/// </summary>
		public static readonly string TXT_QUSEGEM = "确定花费";

		public static readonly string TXT_RECOVEREMERGY = "恢复全部体力值";

		public static readonly string TXT_HAVETIME = "空闲中";

		public static readonly string TXT_NOTOPENYET = "尚未开启";

		public static readonly string TXT_ARENAPOINTS = "勋章";

		public static readonly string TXT_USEARENAPOINTS = "花费勋章";

		public static readonly string TXT_POINT = "勋章";

		public static readonly string TXT_QUSEARENAPOINTS = "确定花费";

		public static readonly string TXT_PLEASECHOOSESELLHERO = "请选择要卖掉的英雄";

		public static readonly string TXT_ADMITREQUEST = "申请加入公会";

		public static readonly string TXT_PLEASEINPUTNAME = "请输入名字";

		public static readonly string TXT_FARATK = "远程";

		public static readonly string TXT_NEARATK = "近战";

		public static readonly string TXT_PLEASEBUILDARENA = "还没有建造擂台";

		public static readonly string TXT_NOT_ENOUGH_ARENA_POINTS = "没有足够的勋章";

		public static readonly string TXT_STORYNOTOPEN = "关卡未开放";

		public static readonly string TXT_SQUAREAREANOTENGOUGH = "校场容量不足";

		public static readonly string TXT_CREATECLANFAILD = "公会创建失败";

		public static readonly string TXT_CANCELWORKTITLE = "是否取消";

		/// <summary>
		/// The one-half refund appears only in this wording. Nothing in this class ties it to the
		/// amount actually refunded, so a change to the refund rule needs an edit here too.
		/// </summary>
		public static readonly string TXT_CANCELWORK = "确定取消?取消只返还一半资源！";

		public static readonly string TXT_SELLBOX = "确定出售";

		public static readonly string TXT_SELLTOGET = "换取";

		public static readonly string TXT_CANCELPROTECT = "解除护盾";

		public static readonly string TXT_CANCELPROTECTMES = "发动攻击将失去免战，这样其他玩家就有可能攻击你，确定要进攻吗？";

		public static readonly string TXT_SILVER = "银两";

		public static readonly string TXT_TRUEEAT = "确认升级？";

		public static readonly string TXT_HEROLVMAXEAT = "武将已达最高等级！";

		public static readonly string TXT_SELL = "出售";

		public static readonly string TXT_HERO = "武将";

		public static readonly string TXT_HEROINFO = "武将信息";

		public static readonly string TXT_GET = "获得";

		public static readonly string TXT_CHANGEBOSS = "确认转移";

		public static readonly string TXT_QCHANGEBOSS = "确认转移会长权限？";

		public static readonly string TXT_KICKOUT = "踢出公会";

		public static readonly string TXT_QKICKOUT = "确认将该会员踢出公会?";

		public static readonly string TXT_BUILDFULL = "数量已达上限";

		public static readonly string TXT_THISBUILDFULL = "该建筑数量已达上限";

		public static readonly string TXT_UPGRADEBASETOBUILD = "升级督府解锁更多建筑";

		public static readonly string TXT_GETPYET = "今日俸禄已领取";

		public static readonly string TXT_ACCEPTQUEST = "接受任务";

		public static readonly string TXT_GIVEUPQUEST = "放弃任务";

		public static readonly string TXT_FINISHQUEST = "完成任务";

		public static readonly string TXT_QHAVINGQUEST = "你有任务正在进行中！";

		public static readonly string TXT_QGIVEUPQUEST = "你确定要放弃现在进行中的任务吗？";

		public static readonly string TXT_QTRUESELLHERO = "确定出售以下武将？";

		public static readonly string TXT_ELITESPEND = "每次进攻精英关卡要花费";

		public static readonly string TXT_UPDATEXML = "正在更新配置文件";

		public static readonly string TXT_NOEVENT = "本关卡暂无活动";

		public static readonly string TXT_NOTENOUGHENERGY = "体力上限不足";

		public static readonly string TXT_GETFOOD = "获取素材";

		public static readonly string TXT_OFFHEROSELECTINFO = "长按头像查看信息,点击旗帜选择武将";

		public static readonly string TXT_SIGNINTITLE = "签到奖励";

		public static readonly string TXT_SIGNINHINT = "每日签到好礼相送，注意到收件箱查收奖品哦！";

		public static readonly string TXT_PROTECTEDTIME = "保护时间";

		/// <summary>
		/// The count of five slots is written into the text. TXT_BUYSLOT and
		/// TXT_USECOUPONBYCAPACITY repeat it separately, so changing the slot count means updating
		/// all three.
		/// </summary>
		public static readonly string TXT_BUYHEROBAG = "5格空位";

		public static readonly string TXT_RECOVERALLENERGY = "是否花费钻石回复满体力？";

		public static readonly string TXT_RECOVERALLARENAENERGY = "是否花费钻石回复满挑战次数？";

		public static readonly string TXT_CI = "次";

		public static readonly string TXT_BEINGATK = "您的城正在被攻击，请稍后登陆";

		public static readonly string TXT_SYSNOTIFY = "系统提示";

		public static readonly string TXT_DODGE = "闪避";

		public static readonly string TXT_STUN = "眩晕";

		public static readonly string TXT_PHYIMMUNE = "物理免疫";

		public static readonly string TXT_MAGICIMMUNE = "魔法免疫";

		public static readonly string TXT_DAMAGEABSORBED = "伤害吸收";

		/// <summary>
		/// Single-character attribute names at indices 0 to 2. An index of 3 or more throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static readonly string[] TXT_PROP = new string[]
		{
			"力",
			"敏",
			"智"
		};

		/// <summary>
		/// Four faction names at indices 0 to 3, starting with 群 and followed by 魏, 蜀 and 吴. The
		/// order is the index contract, so inserting an entry shifts every later faction.
		/// </summary>
		public static readonly string[] TXT_COUNTRY = new string[]
		{
			"群",
			"魏",
			"蜀",
			"吴"
		};

		/// <summary>
		/// Five equipment statuses at indices 0 to 4. Slot 3 is blank, which keeps 未装备 at index 4.
		/// Removing the blank would move 未装备 to index 3, and an index of 4 would then throw.
		/// </summary>
		public static readonly string[] TXT_EQUIPSTATUS = new string[]
		{
			"可装备",
			"可合成",
			"无装备",
			string.Empty,
			"未装备"
		};

		public static readonly string TXT_CONTINUE = "继续";

		/// <summary>
		/// The trailing space is part of the value. Trimming it changes any text built by appending
		/// to this field.
		/// </summary>
		public static readonly string TXT_QUIT = "退出 ";

		public static readonly string TXT_QUITBATTLE = "退出战斗";

		public static readonly string TXT_YIELD = "认输";

		public static readonly string TXT_YIELDORNOT = "是否认输？";

		public static readonly string TXT_QUITWITHOUTRMB = "钻石不足，是否退出战斗";

		public static readonly string TXT_QUITARENA = "是否退出战斗？";

		public static readonly string TXT_NOTENOUGHRMB = "钻石不足，无法复活";

		public static readonly string TXT_ENEGYNOTENOUGH = "主公，我们体力不支了~";

		/// <summary>
		/// Same text as TXT_YES. TXT_SIGNIN likewise repeats TXT_SIGNINTITLE. Each pair is two
		/// fields, so an edit to one leaves its twin unchanged.
		/// </summary>
		public static readonly string TXT_CONFIRM = "确定";

		public static readonly string TXT_RETRY = "重试";

		public static readonly string TXT_SIGNIN = "签到奖励";

		public static readonly string TXT_SIGNDESC = "每月累计签到次数，可领取相应签到奖励。在相应日子里，达到对应VIP等级及以上的玩家还可以领取双倍奖励！第二份奖励可在当日VIP等级提升后自动获得。";

		public static readonly string TXT_INFO_LV = "当前等级：";

		/// <summary>
		/// The spaces before the full-width colon are part of the value. They pad two-character
		/// stat names out toward the width of the four-character ones. TXT_INFO_ATKSPEED and
		/// TXT_INFO_FURY have padding but no colon. Reformatting any of these changes how the
		/// labels line up beside each other.
		/// </summary>
		public static readonly string TXT_INFO_HP = "生命值    ：";

		public static readonly string TXT_INFO_PHYDAMAGE = "物理伤害：";

		public static readonly string TXT_INFO_TEHDAMAGE = "技能伤害：";

		public static readonly string TXT_INFO_ARMOR = "护甲        ：";

		public static readonly string TXT_INFO_MAGICDEFENCE = "法术抗性：";

		public static readonly string TXT_INFO_HIT = "命中        ：";

		public static readonly string TXT_INFO_MISS = "闪避        ：";

		public static readonly string TXT_INFO_CRITICAL = "暴击        ：";

		public static readonly string TXT_INFO_CRITICALDAMAGE = "暴击伤害：";

		public static readonly string TXT_INFO_ATKSPEED = "攻速        ";

		public static readonly string TXT_INFO_HEALHP = "生命回复：";

		public static readonly string TXT_INFO_PIECEARMOR = "护甲穿透：";

		public static readonly string TXT_INFO_PIECEMAGIC = "法术穿透：";

		public static readonly string TXT_INFO_FURY = "怒气        ";

		public static readonly string TXT_INFO_WAINING_PROMOTION = "武将进阶";

		public static readonly string TXT_INFO_WAINING_PROMOTION_DESC = "进阶素材不足，无法进阶。";

		public static readonly string TXT_INFO_WAINING_PROMOTION_MAX = "武将已到最高官阶。";

		public static readonly string TXT_INFO_WAINING_PROMOTION_LEVELMAX = "武将已到当前最高官阶。提高玩家等级可提高官阶上限。";

		public static readonly string TXT_ATTENTION = "注意";

		public static readonly string TXT_ERROR = "出错啦！";

		public static readonly string TXT_ERRORCODE = "错误代码：";

		public static readonly string TXT_FULLENERGY = "体力已满。";

		public static readonly string TXT_FULLTIMES = "购买次数已满。";

		public static readonly string TXT_RUSHNOWIN = "关卡通过后才能进行扫荡。";

		public static readonly string TXT_RUSHNOTENOUGHTTIMES = "剩余次数不足，提升VIP等级可提升剩余次数。";

		public static readonly string TXT_RUSHNOTENOUGHTHEROROOM = "剩余次数不足，提升VIP等级可提升剩余次数。";

		public static readonly string TXT_BATTLENOTENOUGHTHERO = "武将背包已满，请出售武将或购买更多武将空间。";

		/// <summary>
		/// The three-star requirement exists only in this wording and has to be edited by hand if
		/// the rule changes.
		/// </summary>
		public static readonly string TXT_RUSHNOTENOUGHSTAR = "需要3星过关才能进行扫荡。";

		public static readonly string TXT_BATTLELISTNOTEXIST = "关卡尚未开启。";

		public static readonly string TXT_FREETOGACHA = "当前免费";

		public static readonly string TXT_BUYSLOT = "5个空格";

		public static readonly string TXT_BUYREFRESHSHOP = "刷新商店";

		public static readonly string TXT_CHANGENAME = "修改昵称";

		public static readonly string TXT_COSTTOCHAINGACHA = "十次豪华宴请";

		public static readonly string TXT_COSTTOWINEGACHA = "美酒宴请";

		public static readonly string TXT_COSTTOGEMGACHA = "豪华宴请";

		public static readonly string TXT_ITEMFOOD_NOT_ENOUGH = "缺少素材";

		public static readonly string TXT_ITEMSELL_NONUM = "请选择有效的数量。";

		public static readonly string TXT_FORMATION_INVALID = "请选择有效阵形";

		/// <summary>
		/// {0} is a string.Format slot for the level, so formatting with 10 gives 玩家等级达到10级之后解锁.
		/// Without formatting, the braces show as typed. Any literal brace added to this text must
		/// be doubled as {{ or }}, or string.Format throws FormatException.
		/// </summary>
		public static readonly string TXT_GAMERLEVELUNLOCK = "玩家等级达到{0}级之后解锁";

		public static readonly string TXT_VIPLEVELUNLOCK = "VIP等级达到{0}级之后解锁";

		public static readonly string TXT_NOFUNCTION = "暂无此功能。";

		public static readonly string TXT_CANNOTEVO = "此武将不能进化。";

		public static readonly string TXT_COSTS = "消耗金币";

		public static readonly string TXT_PROMOTE = "上升";

		public static readonly string TXT_DROP = "下降";

		public static readonly string TXT_GETREWARD = "获得以下奖励";

		public static readonly string TXT_HINTREWARD = "可领取奖励";

		public static readonly string TXT_BROADCAST = "公告";

		public static readonly string TXT_UNLOCK = "解锁";

		/// <summary>
		/// TXT_NOTENOUGHTOWERTIMES has the same text, and the two fields are unrelated.
		/// </summary>
		public static readonly string TXT_NOTENOUGHBATTLETIMES = "挑战剩余次数不足。";

		public static readonly string TXT_FIRELINE = "火线三国";

		public static readonly string TXT_FORMATIONPOWER = "队伍战力";

		public static readonly string TXT_LEVELNAME = "等级";

		public static readonly string TXT_TRUEBRK = "确认突破";

		public static readonly string TXT_PLEASECHOOSEBRKHERO = "请选择突破武将";

		public static readonly string TXT_PLEASECHOOSEBRKMAT = "请选择突破素材";

		public static readonly string TXT_MOREBRKMAT = "需要更多的素材";

		/// <summary>
		/// The star limits and hero counts (five heroes of three stars or fewer, three heroes of
		/// four stars or fewer) appear only in these two descriptions.
		/// </summary>
		public static readonly string TXT_HIGHSTARDESP = "选择5个3星及以下同星武将融合成一个更高星武将";

		public static readonly string TXT_SAMESTARDESP = "选择3个4星及以下同星武将融合成一个随机同星武将";

		public static readonly string TXT_ARENACDNOTENTER = "竞技场暂时处于冷却中，无法挑战。";

		public static readonly string TXT_GACHAWINECHAIN = "连抽";

		public static readonly string TXT_GACHAWINETIMES = "次";

		/// <summary>
		/// The day count and the diamond amounts here, and in TXT_MONTHVIPTITLE, are plain text.
		/// Nothing computes them, so a change to the offer means editing the wording.
		/// </summary>
		public static readonly string TXT_MONTHVIP = "连续30天每天领取120钻石";

		public static readonly string TXT_MONTHVIPTITLE = "300钻石月度礼包";

		public static readonly string TXT_FREEGET = "获赠";

		public static readonly string TXT_NOAURA = "无统帅技能";

		public static readonly string TXT_ERROR_NAMELENGTH = "名字长度不符。";

		public static readonly string TXT_ERROR_NAMESENSITIVEH = "名字不符合规定。";

		public static readonly string TXT_ERROR_NAMESAME = "名字重复。";

		public static readonly string TXT_RANK_NOTINCLUDE = "未进入排名";

		public static readonly string TXT_WANING_USERAREHERO = "选中的武将中包含了3星以上的稀有武将，确定要执行此次操作吗？";

		public static readonly string TXT_REWARDTOTALMAX = "奖励领取已达最大上限。";

		public static readonly string TXT_REWARDNOTEXIST = "奖励不存在。";

		public static readonly string TXT_CDKEYUSED = "兑换码已被使用。";

		public static readonly string TXT_STARUNLOCKTHESKILL = "星解锁该技能。";

		public static readonly string TXT_HEROINFOCOST = "出售价格：";

		public static readonly string TXT_HEROINFOEXPCOST = "提供经验：";

		public static readonly string TXT_HEROINFOSKILLEXP = "技能经验：";

		public static readonly string TXT_HEROWORKING = "已上阵";

		public static readonly string TXT_RELOGIN = "连接已断开，请退出游戏后重新登录。";

		public static readonly string TXT_CONNECTTIMEOUT = "连接超时，请重新连接";

		public static readonly string TXT_CANNOTREGIST = "用户无法注册。";

		public static readonly string TXT_RANKNAMELEVEL = "等级排名：";

		public static readonly string TXT_RANKNAMEPOWER = "战力排名：";

		public static readonly string TXT_RANKNAMEARENA = "擂台排名：";

		/// <summary>
		/// The four-star minimum exists only in this text.
		/// </summary>
		public static readonly string TXT_BRKTHROUGHREQ = "限界突破必须是4星及以上武将才可以进行!";

		public static readonly string TXT_MAXPOWERLEVEL = "该武将已突破至最大界限!";

		public static readonly string TXT_FIRSTONLINEREWARD = "当前礼包";

		public static readonly string TXT_NEXTONLINEREWARD = "下一礼包";

		public static readonly string TXT_NEXTONLINEREWARDHINT = "上一个礼包领取后开启";

		public static readonly string TXT_BRKTHROUGHWARNING = "界限突破后素材英雄将消失,是否继续?";

		public static readonly string TXT_EQUIPNOTENOUGH = "装备不足,无法进阶";

		/// <summary>
		/// The space before {0} is kept in the output. Formatting with 20 gives 主公您等级不够哦，请提升主公等级
		/// 20级.
		/// </summary>
		public static readonly string TXT_PLAYERLEVELNOTENOUGH = "主公您等级不够哦，请提升主公等级 {0}级";

		public static readonly string TXT_MAXRANK = "已达武将最大官阶";

		public static readonly string TXT_LEVELNOTOPEN = "关卡尚未开启";

		public static readonly string TXT_SLOTMAX = "您即将开启的武将空间将超出上限，无法继续开启。";

		public static readonly string TXT_SLOTVIPMAX = "您即将开启的武将空间将超出上限，无法继续开启。提升VIP等级可以提高开启上限。";

		public static readonly string TXT_NULLTECH = "武将资质不足，无法领悟此技能。";

		public static readonly string TXT_NOHEROSELECTED = "请选择出售英雄";

		/// <summary>
		/// Has no {0} slot. Instead a '|' sits where the sign-in count falls in the sentence,
		/// between 第 and 次. string.Format leaves the text unchanged, so the count has to be put in
		/// by replacing the '|'.
		/// </summary>
		public static readonly string TXT_SIGNINTIMESHINT = "本月第|次签到可领取此奖励。";

		public static readonly string TXT_REWARDGET = "领取";

		public static readonly string TXT_REWARDALREADYGET = "已领取";

		public static readonly string TXT_NEXTFREE = "后免费";

		public static readonly string TXT_FREEGACHAIMM = "立刻抽取";

		public static readonly string TXT_FREEGACHATIP = "免费抽取主公快戳";

		public static readonly string TXT_COUPONGACHATIP = "1枚奖券抽取1次";

		public static readonly string TXT_FREESHOP = "永久开放";

		/// <summary>
		/// Same {0} level pattern as TXT_GAMERLEVELUNLOCK. Formatting with 15 gives
		/// 等级不足，玩家等级到达15级后开放.
		/// </summary>
		public static readonly string TXT_LEVELNOTENOUGH = "等级不足，玩家等级到达{0}级后开放";

		public static readonly string TXT_PLAYERLEVELNEED = "玩家等级需要达到";

		public static readonly string TXT_DATAUNSYNC = "数据不同步，请重新登录";

		public static readonly string TXT_CHECKNETWORK = "无法检测到更新，请检查网络哦亲~";

		public static readonly string TXT_SERVERINVALID = "服务器维护中，暂时无法连接";

		public static readonly string TXT_LEGEND_CONQUERED = "战役已攻略";

		public static readonly string TXT_SERVERSTATUS_NEW = "新区";

		public static readonly string TXT_SERVERSTATUS_BUSY = "火爆";

		public static readonly string TXT_USECOUPONBYCAPACITY = "是否使用1张扩充钥匙用以扩充5个格子？";

		public static readonly string TXT_USEGEMBUYRUSH = "这次扫荡";

		public static readonly string TXT_VIPNOTENOUGH = "VIP等级不足。";

		public static readonly string TXT_USERMBBUYEVOLVE = "一键进化";

		public static readonly string TXT_OPEN = "可开启";

		public static readonly string TXT_LEGENDUNLOCKHEROSTAR1 = "星或";

		public static readonly string TXT_LEGENDUNLOCKHEROSTAR2 = "星以上";

		public static readonly string TXT_USERMBBUYRESET = "重置关卡";

		public static readonly string TXT_RESETMAX = "关卡重置次数已达上限，提高VIP等级可提高重置次数。";

		public static readonly string TXT_RESETSURE = "是否确认重置关卡";

		public static readonly string TXT_CHIPSCANMERGE = "可合成";

		public static readonly string TXT_MONTH = "月";

		public static readonly string TXT_MONTHDAY = "日";

		/// <summary>
		/// {0} is a whole feature name placed before 玩法. In TXT_SELLFULL, {0} is the per-sale hero
		/// cap, so formatting with 10 gives 一次最多出售10名武将。.
		/// </summary>
		public static readonly string TXT_UNLOCKFUN = "{0}玩法";

		public static readonly string TXT_SELLFULL = "一次最多出售{0}名武将。";

		/// <summary>
		/// The allowed character set and the length ranges (6 to 16 for user names, 8 to 16 for
		/// passwords) appear only in these registration texts. This class checks nothing, so
		/// changing the real limits means editing the wording as well.
		/// </summary>
		public static readonly string TXT_REG_INVALIDUSERNAME = "用户名为空或包含非法字符，用户名只能为数字,字母或下划线。";

		public static readonly string TXT_REG_DUPLICATEUSERNAME = "用户名已被注册。";

		public static readonly string TXT_REG_LENGTHUSERNAME = "用户名长度必须为6-16个字符。";

		public static readonly string TXT_REG_INVALIDPSW = "密码为空或包含非法字符，密码只能为数字,字母或下划线。";

		public static readonly string TXT_REG_NOTSAMEPSW = "密码不一致。";

		public static readonly string TXT_REG_WRONGPSW = "密码和用户名不匹配。";

		public static readonly string TXT_REG_LENGTHPSW = "密码长度必须为8-16个字符。";

		public static readonly string TXT_REG_INVALIDEMAIL = "电子邮箱格式不正确，请重新输入。";

		public static readonly string TXT_REG_SUCCESS = "注册成功！";

		public static readonly string TXT_REG_FASTWARING = "快速登录账号将随着游戏删除而消失，请尽快使用注册绑定功能，将快速登录账号与正式账号绑定。";

		/// <summary>
		/// Three chain types. Each pairs with the entry at the same index in TXT_CHAIN_TYPE_DESC,
		/// so both arrays must stay three long and in the same order.
		/// </summary>
		public static readonly string[] TXT_CHAIN_TYPE_INFO = new string[]
		{
			"特技连动",
			"特技加成",
			"属性加成"
		};

		/// <summary>
		/// Each description takes one string.Format argument. Index 0 ends with a probability slot,
		/// index 1 puts its value after '+', and index 2 is nothing but the slot, so the argument
		/// becomes the whole text. Formatting index 1 with 2 ends in 特技技能等级+2.
		/// </summary>
		public static readonly string[] TXT_CHAIN_TYPE_DESC = new string[]
		{
			"当玩家点击武将发动技能时，有一定概率连携武将也会免费发动技能连动概率：{0}",
			"所有连携武将战斗时特技技能等级+{0}",
			"{0}"
		};

		public static readonly string TXT_CHAIN_TRIGGER = "连携";

		public static readonly string TXT_CHAIN_SKILL = "技能连携";
        /// <summary>
        /// Like the numerals at the top, these four are const, so their values are copied into
        /// calling assemblies at compile time. An edit only takes effect in a caller after that
        /// caller is rebuilt.
        /// </summary>
        public const string TXT_REGISTERROR_INVALIDNAME = "非法字符";

        public const string TXT_REGISTERROR_DUPLICATENAME = "用户名已被使用";

        public const string TXT_REGISTERROR_SENSITIVENAME = "用户名过于敏感";

        public const string TXT_REGISTERROR_INVALIDCOUNTRY = "非法用户名";

		/// <summary>
		/// Square-bracket colour markup: a six-digit hex tag opens each coloured span and [-]
		/// closes it. Square brackets are not format syntax, so string.Format leaves the tags
		/// intact. In TXT_FROMLIST_ELITE_OPEN the {0} sits outside the coloured span, while in
		/// TXT_FROMLIST_CHALL_NOTOPEN it sits inside. Keep each opening tag paired with its [-].
		/// </summary>
		public static readonly string TXT_FROMLIST_ELITE_NOTOPEN = "[ff0000]精英（未开启）[-]";

		public static readonly string TXT_FROMLIST_ELITE_OPEN = "[ff0000]精英[-]（{0}）";

		public static readonly string TXT_FROMLIST_NORMAL_NOTOPEN = "[ff0000]（未开启）[-]";

		public static readonly string TXT_FROMLIST_CHALL_NOTOPEN = "[ff0000]（{0}）[-]";

		/// <summary>
		/// {0} is the number of days left, so formatting with 7 gives 还剩7天.
		/// </summary>
		public static readonly string TXT_VIPMONTHQUESTHINT = "还剩{0}天";

		public static readonly string TXT_REWARDBOXTITLE_GACHAHINT = "额外奖励以下武将之一";

		public static readonly string TXT_FORMATIONTEAM = "队伍";

		public static readonly string TXT_FORMATIONARENATEAM = "擂台队伍";

		public static readonly string TXT_NOTENOUGHTOWERTIMES = "挑战剩余次数不足。";

		public static readonly string TXT_TOWERNOTFINISH = "主公，当前战阵尚未打通，真的要就此撤退吗？";

		public static readonly string TXT_HERODEAD = "已阵亡";

		public static readonly string TXT_TOWERHERODEAD = "已阵亡武将不能出征！";

		public static readonly string TXT_ACTIVELIMITGACHA = "积分获得奖励：";

		public static readonly string TXT_ACTIVELIMITGACHASCORE = "积分";

		public static readonly string TXT_CHAT_WARINING_FAST = "您发送聊天内容过于频繁请稍后再发";

		public static readonly string TXT_CHAT_WARINING_SELF = "无法与自己聊天";

		public static readonly string TXT_CHAT_WARINING_BLACK = "已屏蔽该玩家，可在系统设置中解除";

		/// <summary>
		/// The 1 to 55 character range exists only in this text and is not enforced here.
		/// </summary>
		public static readonly string TXT_CHAT_WARINING_LONG = "输入的信息长度应在1~55字符，请进行修改";

		public static readonly string TXT_CHAT_WARINING_INVALID = "含有非法字符，请进行修改";

		public static readonly string TXT_CHAT_WARINING_LOCK = "需要先锁定私聊对象后才能在私聊频道发言";

		public static readonly string TXT_CHAT_WARINING_OFFLINE = "对方不在线，请稍后发送";

		/// <summary>
		/// Label ending in an ASCII colon, with the remaining challenge count placed after it.
		/// </summary>
		public static readonly string TXT_RESTCHALLENGETIME = "今日剩余挑战次数:";

		public static readonly string TXT_LEGENDRESTTIMEZERO = "今日已不能重置";
	}
}
