/// <summary>
/// MenuConstants all menu const paths
/// </summary>
public class MenuConstants
{

	/// <summary>
	/// Each value is a path under a Resources folder, of the kind MainUIManager passes to
	/// Resources.Load, and the same string is stored as the window's uiname. checkAlreadyTop,
	/// popWindows and checkAlreadyPopOpen compare it with case-sensitive Equals, so changing a
	/// value changes which open windows it matches.
	/// </summary>
	public const string MENU_HERODEX="prefabs/menuControl/heroDexMenuControl";
	public const string MENU_HEROPACKAGE="prefabs/menuControl/heroInfoMenuControl";
	public const string MENU_FORMATION="prefabs/menuControl/formationMenuControl";
    public const string MENU_TAVERN = "prefabs/menuControl/tarvenMenuControl";
	public const string MENU_HEROINFO="prefabs/menuControl/heroInfoControl";
	public const string MENU_FRAGMERGE="prefabs/menuControl/heroFragmentMerge";
	public const string MENU_FORMATIONLIST="prefabs/menuControl/heroFormationListControl";
	public const string MENU_ARENA="prefabs/menuControl/arenaMenuControl";
	public const string MENU_HEROSELL="prefabs/menuControl/heroSellMenuControl";
	public const string MENU_HEROGACHA="prefabs/menuControl/heroGachaMenuControl";
	public const string MENU_HEROMERGE="prefabs/menuControl/heroMergeMenuControl";
	public const string MENU_HEROFUSION="prefabs/menuControl/heroFusionMenuControl";
	public const string MENU_HEROFUSIONMATLIST="prefabs/menuControl/heroFusionMatListControl";
	public const string MENU_HEROEVO="prefabs/menuControl/heroEvoMenuControl";
	/// <summary>
	/// A menu path and its list path are different strings, so on the stack they count as separate
	/// windows, and popWindows given one of them does not stop at the other.
	/// </summary>
	public const string MENU_HEROBRK = "prefabs/menuControl/heroBreakThroughMenuControl";
	public const string MENU_HEROBRKLIST = "prefabs/menuControl/heroBreakThroughListControl";
	public const string MENU_HOME="";
	public const string MENU_QUEST="prefabs/menuControl/questMenuControl";
	public const string MENU_HEROMERGELIST="prefabs/menuControl/heroMergeListControl";
	public const string MENU_HEROMATLIST="prefabs/menuControl/heroMatListControl";
	public const string MENU_HEROEVOLIST="prefabs/menuControl/heroEvoListControl";
	public const string MENU_SHOPMAIN="prefabs/menuControl/ShopMenuControl";
	public const string MENU_SIGNIN="prefabs/menuControl/signinMenuControl";
	/// <summary>
	/// A new path only needs a prefab at that location that carries the component the opening call
	/// reads: NUIManager for pushWindows and PopManager for createPopWindows. Both calls use the
	/// component without a null check.
	/// </summary>
	public const string MENU_BATTLEMAIN="prefabs/menuControl/battleMenuControl";
    //2013/11/08 add new windows interface for activity battle
    public const string MENU_ACTIVEBATTLEMAIN="prefabs/menuControl/activeBattleMenuControl";
	public const string MENU_EQUIPLISTMENU="prefabs/menuControl/equipListMenuControl";
	public const string MENU_EQUIPGALLERYMENU="prefabs/menuControl/equipGalleryListMenuControl";
    public const string MENU_LEGENDMAP = "prefabs/menuControl/legendControl";
	
	/// <summary>
	/// The pop-up paths below spell the folder as lower-case menucontrol, unlike the menuControl
	/// above. Because comparison is case-sensitive, a window must be checked or closed with the
	/// same constant that opened it.
	/// </summary>
	public const string POP_HEROSET="prefabs/menucontrol/PopHeroSetControl";
	public const string POP_FORMATION="prefabs/menucontrol/PopFormationControl";
	public const string POP_HEROSELL="prefabs/menucontrol/PopHeroSellControl";
	public const string POP_HEROGET="prefabs/menucontrol/PopHeroGetControl";
	public const string POP_EQUIPMERGE="prefabs/menucontrol/equipMergeMenuControl";
	public const string POP_EQUIPSELL="prefabs/menucontrol/equipSellMenuControl";
	public const string POP_EQUIPCLASS="prefabs/menucontrol/equipClassMenuControl";
	public const string POP_HEROSORT="prefabs/menucontrol/heroSortMenuControl";
	public const string POP_BATTLECHAPTER="prefabs/menucontrol/battleChapterControl";
	/// <summary>
	/// LegendMapManager.ShowReward opens this one through createPopWindows, passing a four-item
	/// List&lt;object&gt; as the argument.
	/// </summary>
	public const string POP_REWARDBOX="prefabs/menucontrol/rewardBoxControl";
	public const string POP_ICONMESSAGEBOX="prefabs/menucontrol/iconMessageMenuControl";
	public const string POP_BATTLERUSH="prefabs/menucontrol/battleRushMenuControl";
	public const string POP_BATTLERUSHRESULT="prefabs/menucontrol/battleRushResultControl";
	public const string POP_BATTLEDROP="prefabs/menucontrol/battleDropMenuControl";
	public const string POP_SHOPMENU="prefabs/menucontrol/PopShopMenuControl";
	public const string POP_SHOPBUYMENU="prefabs/menucontrol/PopShopBuyMenuControl";
	public const string POP_ARENARULE="prefabs/menucontrol/arenaRuleControl";
	public const string POP_ARENAFREE="prefabs/menucontrol/arenaFreeControl";
	public const string POP_ARENARIVAL="prefabs/menucontrol/arenaRivalControl";
    public const string POP_ARENARANK = "prefabs/menucontrol/arenaRankControl";
	public const string POP_ARENARECORD="prefabs/menucontrol/arenaRecordControl";
	public const string POP_ARENABUYTIMES="prefabs/menucontrol/arenaBuyTimesControl";
	public const string POP_ARENAREWARD="prefabs/menucontrol/arenaRewardControl";

	/// <summary>
	/// createPopWindows reuses a pop-up with the same path only while it is the newest in the list;
	/// opening one of these again over another pop-up first destroys the older copy.
	/// </summary>
	public const string POP_MAINENERGY="prefabs/menucontrol/PopMainEnergyControl";
	public const string POP_MAINENERGYBUY="prefabs/menucontrol/PopMainBuyEnergyControl";
	public const string POP_MAINMONEYBUY="prefabs/menucontrol/PopMainBuyMoneyControl";
	public const string POP_MAINGETREWARD="prefabs/menucontrol/PopMainGetRewardControl";
	public const string POP_MAINPLAYERINFO="prefabs/menucontrol/PopMainPlayerInfoControl";
	public const string POP_MAINNICKNAME="prefabs/menucontrol/PopMainNickNameControl";
	public const string POP_MAINSETTING="prefabs/menucontrol/PopMainSettingControl";
	public const string POP_MAINABOUT="prefabs/menucontrol/PopMainAboutControl";
	public const string POP_MAINLEVELUP="prefabs/menucontrol/PopMainLevelUpControl";
    public const string POP_MAINRESOURCEBUY = "prefabs/menucontrol/PopMainResourceBuyControl";
	public const string POP_MAINHEROFULL="prefabs/menucontrol/PopMainHeroFullControl";
	public const string POP_MAINGENERALLIST="prefabs/menucontrol/PopMainGeneralListControl";
	public const string POP_HEROPROMOTION="prefabs/menucontrol/PopHeroPromotionControl";
	public const string POP_QUESTACTIVE="prefabs/menucontrol/PopActiveControl";
	public const string POP_LOGINSERVER="prefabs/menucontrol/PopLoginServerControl";
	public const string POP_SHOPREWARD="prefabs/menucontrol/PopShopRewardControl";
	public const string POP_SHOPCHARGE="prefabs/menucontrol/PopShopChargeControl";
	public const string POP_SHOPMASTER="prefabs/menucontrol/PopShopMasterControl";
	/// <summary>
	/// The prefix does not decide how a path is opened, since pushWindows and createPopWindows each
	/// accept any of these strings.
	/// </summary>
	public const string MENU_MESSAGE = "prefabs/menuControl/MessageMenuControl";
	public const string POP_MAINREPORT = "prefabs/menucontrol/PopMainReportControl";
    public const string POP_MAINFAQ = "prefabs/menucontrol/PopMainFAQControl";

    //英雄碎片
    public const string MENU_HEROPIECESMENU = "prefabs/menuControl/HeroPiecesMenuControl";
    //英雄技能升级
	public const string MENU_HEROSKILLMERGEMENU="prefabs/menuControl/HeroTechMergeMenuControl";
	/// <summary>
	/// pushWindows ignores a path that is already the top menu and returns null, so pushing the
	/// same list screen twice in a row opens it once.
	/// </summary>
	public const string MENU_HEROSKILLMERGELIST= "prefabs/menuControl/HeroTechMergeListControl";
    public const string POP_BATTLECONDITION = "prefabs/menucontrol/PopBattleConditionControl";
	public const string MENU_BATTLELEGENDLIST="prefabs/menuControl/UIBattleLegendControl";
    //新的专属任务控制界面
    public const string MENU_ACTIVESPMENU = "prefabs/menuControl/UIActiveSPMenuControl";
    public const string MENU_REGISTERMENU = "prefabs/menuControl/UILoginRegisterMenuControl";
    public const string POP_SUBINFO = "prefabs/menuControl/PopSubInfoControl";
    //主界面升级解锁
    public const string POP_LEVELUPUNLOCK = "prefabs/menuControl/PopMainLevelUpUnlockControl";
    //2014/01/15
    //新的专属任务界面，支持英雄从列表跳转查询。
    public const string POP_HEROFROMLIST = "prefabs/menuControl/PopMainHeroFromListControl";
    public const string MENU_ACTIVESPOPENMENU = "prefabs/menuControl/UIActiveSPOpenControl";

    //2014/2/20/18:50 闯塔相关
    public const string MENU_TOWERDIFFICULT = "prefabs/menuControl/UITowerDifficultControl";
    /// <summary>
    /// Calling popWindows with an earlier path, such as MENU_TOWERDIFFICULT, destroys every menu
    /// pushed after it, which includes any of these tower screens opened later.
    /// </summary>
    public const string MENU_TOWERTHEME = "prefabs/menuControl/UITowerThemeControl";
    public const string MENU_TOWERLEVEL = "prefabs/menuControl/UITowerLevelControl";
    public const string POP_TOWERBRIEF = "prefabs/menuControl/PopTowerBriefControl";
    public const string MENU_FORMATIONTOWER = "prefabs/menuControl/formationTowerMenuControl";
    public const string MENU_FORMATIONTOWERLIST = "prefabs/menuControl/heroFormationTowerListControl";

    //2014/3/12
    public const string MENU_ACTIVEGACHAMENU = "prefabs/menuControl/UIActivityGachaControl";

    //聊天相关
    public const string POP_MAINCHAT = "prefabs/menuControl/PopMainChatControl";
    /// <summary>
    /// If one of these is opened with isInQueue, the next queued request opens only after
    /// closePopWindows is called with this same path.
    /// </summary>
    public const string POP_MAINCHATSINGLE = "prefabs/menuControl/PopMainChatSingleControl";
    public const string POP_MAINBLACKLIST = "prefabs/menuControl/PopMainBlackListControl";
    //英雄卡牌碎片升级
    public const string MENU_HEROFRAGMENTPACKAGE = "prefabs/menuControl/HeroFragmentListControl";
	
}
