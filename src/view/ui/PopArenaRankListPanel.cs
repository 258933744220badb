/*
 * Shows a ranking popup with six tabs: arena rank, strength, level, recharge, spending and a
 * limited gacha activity. open stores the caller's callback, the arena history and the starting
 * tab, then asks UIManager to build the prefab. onInstantiated wires the menu's clicks and calls
 * showList. The arena tab is built at once from the history; every other tab sends a server query
 * and waits. The matching Observer method stops the wait, copies the fresh list out of LocalCache
 * and calls initList. initList filters the rows, picks a row builder for the RecycleList, fills
 * the list and sets the player's own summary row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;
using COTK;
using COTK.Controllers;
using model.hero;
using utils;
using ui;
using System.Linq;
using COTK.Utils;
using System;

namespace view.ui
{
    /// <summary>
    /// Popup panel whose state is the current tab index plus one row list per tab. The list fields
    /// are replaced by the query handlers and filtered again by initList each time it runs.
    /// </summary>
    public class PopArenaRankListPanel : PopManager
    {
        /// <summary>
        /// Prefab name passed to UIManager.openUI in open.
        /// </summary>
        protected const string UI_PREFAB = "PopArenaRankList";

        /// <summary>
        /// Scrolling list that asks the active transTo* function for each visible row object.
        /// </summary>
        protected RecycleList itemList;
        /// <summary>
        /// Menu component on the built window; it is null until onInstantiated runs, and initList
        /// and initSelfData do nothing while it is null.
        /// </summary>
        protected PopArenaRankMenu menu;
        protected GameObject window;

        /// <summary>
        /// Caller's callback from open; onItemClick sends it a tapped row's details.
        /// </summary>
        protected OnEvent itemCallBack;
        /// <summary>
        /// Arena ranking rows from open. When the last entry is the local player, initList shows
        /// that entry only in the summary row and not in the list.
        /// </summary>
        private List<ArenaGamerDisplay> history;
        /// <summary>
        /// Slot indices into UIRefrence.objs on each row prefab; every row builder addresses the
        /// name, rank, background, value and label widgets through them.
        /// </summary>
        private static readonly int ITEM_NAME = 1;
        private static readonly int ITEM_RANK = 2;
        private static readonly int ITEM_BG = 3;
        private static readonly int ITEM_DESC = 0;
        private static readonly int ITEM_LABEL = 4;
        private static readonly int ITEM_POWERLABEL = 5;
        private static readonly int ITEM_POS = 6;
        private static readonly int ITEM_IMGRANK = 7;
        private static readonly int ITEM_LIMITGACHALABEL = 8;

        /// <summary>
        /// Static readonly fields are set when the type is initialized, before any instance exists,
        /// so this starts at TAB_RANK (2) even though that constant is declared lower down. open
        /// may replace it.
        /// </summary>
        private int currentTabIndex = TAB_RANK;
        /// <summary>
        /// Tab ids are parsed from the menu's tab buttons in onTabClick and may also be passed in
        /// by open. TAB_RANK is the only one served from local data.
        /// </summary>
        private static readonly int TAB_POWER = 1;
        private static readonly int TAB_RANK = 2;
        private static readonly int TAB_CHARGE = 3;
        private static readonly int TAB_LEVEL = 0;
        private static readonly int TAB_LIMITGACHA = 4;
        private static readonly int TAB_CONSUME = 5;

        /// <summary>
        /// Latest ladders copied from LocalCache by the query handlers. initList reassigns
        /// strengthList and levelList to their filtered copies.
        /// </summary>
        private List<StrengthLadder> strengthList = new List<StrengthLadder>();
        private List<LevelLadder> levelList = new List<LevelLadder>();
        private List<LevelLadder> chargeList = new List<LevelLadder>();
        private List<LevelLadder> consumeList = new List<LevelLadder>();
        /// <summary>
        /// Rebuilt by initList from the activity's ranking list each time the limited gacha tab is
        /// shown.
        /// </summary>
        private List<SpecialActivityRankData> limitGachaList = new List<SpecialActivityRankData>();
        /// <summary>
        /// Row background sprites. Index 0 is for every rank after third, and indices 1 to 3 are
        /// for ranks 1 to 3, so a rank of 2 uses "k2".
        /// </summary>
        private string[] bgName = { "k0", "k1", "k2", "k3" };

        /// <summary>
        /// Each hero head object used by a row builder, recorded once thanks to the Contains check.
        /// </summary>
        private List<GameObject> cachedHead = new List<GameObject>();

        /// <summary>
        /// 当UI界面构造时的回调函数
        /// </summary>
        /// <param name="go"></param>
        private void onOpenCompleted(GameObject go)
        {

        }

        /// <summary>
        /// 当UI界面组建成功后的回调函数
        /// </summary>
        /// <param name="window"></param>
        private void onInstantiated(GameObject window)
        {
            // Called once UIManager has built the prefab. The component lookups and click
            // registrations must come before showList, because initList and the handlers use menu
            // and itemList.
            this.window = window;
            if (this.window != null)
            {
                menu = window.GetComponent<PopArenaRankMenu>();
                itemList = window.GetComponentInChildren<RecycleList>();
                menu.registRankItemClick(onItemClick);
                menu.registCloseClick(close);
                menu.registTabClick(onTabClick);
                // Fills the player's summary row at once, with an empty rank, so it is not blank
                // while a server query is pending.
                initSelfData(currentTabIndex, string.Empty);
                showList(currentTabIndex);
            }
        }
        /// <summary>
        /// 初始化列表
        /// </summary>
        private void initList()
        {
            if (menu != null)
            {
                // The list is hidden first and shown again by each branch. The limited gacha
                // branch with no activity returns early and leaves it hidden.
                itemList.gameObject.SetActive(false);
                if (currentTabIndex == TAB_RANK)
                {
                    // Only ranked entries are kept; any entry with Rank 0 or less is dropped
                    // before display and before the self lookup.
                    history = history.FindAll(h => h.Rank > 0).ToList();

                    itemList.gameObject.SetActive(true);
                    itemList.setTransformFunction(transToGameobject);
                    string selfRank = model.TxtConstants.TXT_RANK_NOTINCLUDE;
                    var show = history;
                    // Default summary rank comes from the cached arena rank, or the not-included
                    // text when that rank is 0 or less. A matching history entry overrides it
                    // below.
                    if (LocalCache.Gamer.ArenaRank > 0)
                    {
                        selfRank = LocalCache.Gamer.ArenaRank + string.Empty;
                    }
                    else
                    {
                        selfRank = model.TxtConstants.TXT_RANK_NOTINCLUDE;
                    }
                    if (history.Count > 0)
                    {
                        // When the last entry is the player, the rows shown are all but that one.
                        // For example, 11 entries whose last is the player at rank 57 show 10
                        // rows, with "57" in the summary.
                        ArenaGamerDisplay self = history[history.Count - 1];
                        if (self.GamerID == LocalCache.Gamer.GamerID)
                        {
                            show = show.Take(history.Count - 1).ToList();
                            // The entry's name is replaced by the cached local name so that both
                            // the row and the tap details show the current name.
                            self.Name = LocalCache.Gamer.Name;
                            selfRank = self.Rank + "";
                        }
                        else
                        {
                            // If the last entry is someone else, the player may still sit inside
                            // the list; that entry stays in the rows and its rank feeds the
                            // summary.
                            self = history.Find(a => a.GamerID == LocalCache.Gamer.GamerID);
                            if (self != null)
                            {
                                self.Name = LocalCache.Gamer.Name;
                                selfRank = self.Rank + "";
                            }
                        }
                    }

                    itemList.setContent<ArenaGamerDisplay>(show);

                    initSelfData(currentTabIndex, selfRank);
                }
                else if (currentTabIndex == TAB_POWER)
                {
                    // Ranks 0 or less are removed. The filtered list is written back because
                    // onItemClick looks up strength taps in strengthList.
                    strengthList = strengthList.FindAll(h => h.Rank > 0).ToList();
                    itemList.gameObject.SetActive(true);
                    itemList.setTransformFunction(transToPowerGameobject);
                    string selfRank = model.TxtConstants.TXT_RANK_NOTINCLUDE;
                    var show = strengthList;
                    if (strengthList.Count > 0)
                    {
                        // Ladder rows are matched to the player by Key against the gamer ID, the
                        // same value transToPowerGameobject puts in the button argument.
                        StrengthLadder self = strengthList.Find(s => s.Key == LocalCache.Gamer.GamerID);
                        if (self != null)
                        {
                            self.Display.GamerName = LocalCache.Gamer.Name;
                            selfRank = self.Rank + "";
                        }
                    }
                    itemList.setContent<StrengthLadder>(show);
                    initSelfData(currentTabIndex, selfRank);
                }
                else if (currentTabIndex == TAB_CHARGE)
                {
                    // levelList is overwritten with the filtered charge rows because onItemClick
                    // looks up charge, consume and level taps in levelList. The visible rows come
                    // from that same filtered list.
                    levelList = chargeList.FindAll(h => h.Rank > 0).ToList();
                    itemList.gameObject.SetActive(true);
                    itemList.setTransformFunction(transToLevelGameobject);
                    string selfRank = model.TxtConstants.TXT_RANK_NOTINCLUDE;
                    var show = levelList;
                    if (chargeList.Count > 0)
                    {
                        LevelLadder self = chargeList.Find(s => s.Key == LocalCache.Gamer.GamerID);
                        if (self != null)
                        {
                            self.Display.GamerName = LocalCache.Gamer.Name;
                            selfRank = self.Rank + "";
                        }
                    }
                    itemList.setContent<LevelLadder>(show);
                    initSelfData(currentTabIndex, selfRank);
                }
                else if (currentTabIndex == TAB_CONSUME)
                {
                    // Same as the charge tab: levelList becomes the tap lookup source and also
                    // feeds the rows.
                    levelList = consumeList.FindAll(h => h.Rank > 0).ToList();
                    itemList.gameObject.SetActive(true);
                    itemList.setTransformFunction(transToLevelGameobject);
                    string selfRank = model.TxtConstants.TXT_RANK_NOTINCLUDE;
                    var show = levelList;
                    if (consumeList.Count > 0)
                    {
                        LevelLadder self = consumeList.Find(s => s.Key == LocalCache.Gamer.GamerID);
                        if (self != null)
                        {
                            self.Display.GamerName = LocalCache.Gamer.Name;
                            selfRank = self.Rank + "";
                        }
                    }
                    itemList.setContent<LevelLadder>(show);
                    initSelfData(currentTabIndex, selfRank);
                }
                else if (currentTabIndex == TAB_LIMITGACHA)
                {
                    // The activity to rank is chosen by the id from GamerHelper and looked up in
                    // the cached special activity list filled after QuerySpecialActivity.
                    int limitGachaID = GamerHelper.getSPLimitGachaID();
                    var activity = LocalCache.SpecialActivityList.Find(s => s.SpecialActivityID == limitGachaID);
                    if (activity == null)
                    {
                        itemList.setContent<SpecialActivityRankData>(new List<SpecialActivityRankData>());
                        initSelfData(currentTabIndex, model.TxtConstants.TXT_RANK_NOTINCLUDE);
                        return;
                    }
                    // Sorts a copy of the ranking list by CompareValue, using the direction set by
                    // the comparator's flag, so the cached activity order is left unchanged.
                    List<SpecialActivityRanking> sortedRankingList = activity.RankingList.ToList();
                    sortedRankingList.Sort(new SortComparator<SpecialActivityRanking, int>((q) => { return q.CompareValue; }, true));
                    limitGachaList.Clear();
                    // Ranks are given by position after sorting, starting at 1. Entries from the
                    // server carry no rank of their own here, and ties still get distinct ranks.
                    int rankAdd = 1;
                    foreach (var spRanking in sortedRankingList)
                    {
                        SpecialActivityRankData spData = new SpecialActivityRankData(spRanking, rankAdd);
                        limitGachaList.Add(spData);
                        rankAdd++;
                    }
                    itemList.gameObject.SetActive(true);
                    itemList.setTransformFunction(transToLimitGachaGameobject);
                    string selfRank = model.TxtConstants.TXT_RANK_NOTINCLUDE;
                    if (limitGachaList.Count > 0)
                    {
                        // The player is matched by UniqueID. Unlike the arena tab, the player's
                        // own entry stays in the visible rows.
                        if (CollectionHelper.Has<SpecialActivityRankData>(limitGachaList, s => s.SpRanking.UniqueID == LocalCache.Gamer.GamerID))
                        {
                            var self = limitGachaList.Find(s => s.SpRanking.UniqueID == LocalCache.Gamer.GamerID);
                            self.SpRanking.Name = LocalCache.Gamer.Name;
                            selfRank = self.Rank + "";
                        }
                    }
                    itemList.setContent<SpecialActivityRankData>(limitGachaList);
                    initSelfData(currentTabIndex, selfRank);
                }
                else
                {
                    // Level tab. The list from QueryLevelDone is filtered in place; filtering
                    // again on a later call changes nothing.
                    levelList = levelList.FindAll(h => h.Rank > 0).ToList();
                    itemList.gameObject.SetActive(true);
                    itemList.setTransformFunction(transToLevelGameobject);
                    string selfRank = model.TxtConstants.TXT_RANK_NOTINCLUDE;
                    var show = levelList;
                    if (levelList.Count > 0)
                    {
                        LevelLadder self = levelList.Find(s => s.Key == LocalCache.Gamer.GamerID);
                        if (self != null)
                        {
                            self.Display.GamerName = LocalCache.Gamer.Name;
                            selfRank = self.Rank + "";
                        }
                    }
                    itemList.setContent<LevelLadder>(show);
                    initSelfData(currentTabIndex, selfRank);
                }
            }
        }

        /// <summary>
        /// 初始化自己的数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="rank"></param>
        private void initSelfData(int index, string rank)
        {
            // Fills the summary row under the list with the player's name and the given rank text.
            // The value and its label depend on the tab.
            if (menu != null)
            {
                menu.setSelfName(LocalCache.Gamer.Name);
                menu.setSelfRank(rank);
                // Strength tab: the player's own power is computed locally from the hero list that
                // HeroHelper returns for this gamer, not read from the ladder.
                if (index == TAB_POWER)//综合实力
                {
                    
                    menu.setSelfPowerLabel(TxtConstants.TXT_FORMATIONPOWER);
                    menu.setSelfLabel(string.Empty);

                    List<HeroContainer> heroList = HeroHelper.GetHeroList(LocalCache.Gamer, 1);
                    int power = Calculator.calculatorFormationPower(heroList);
                    menu.setSelfLevel(power + string.Empty);
                    menu.setSelfLimitGachaLabel(string.Empty);
                }
                else if (index == TAB_LIMITGACHA)
                {
                    // Limited gacha tab: shows the player's activity score from GamerHelper under
                    // the score label and clears the other two labels.
                    menu.setSelfLabel(string.Empty);
                    menu.setSelfPowerLabel(string.Empty);
                    menu.setSelfLimitGachaLabel(TxtConstants.TXT_ACTIVELIMITGACHASCORE);
                    int selfLimitGachaScore = GamerHelper.getLimitGachaSPActivityScore();
                    menu.setSelfLevel(selfLimitGachaScore + string.Empty);
                }
                else//等级和充值钻石
                {
                    // The level, recharge, spending and arena tabs all land here and show the
                    // player's level under the level label.
                    menu.setSelfLabel(TxtConstants.TXT_LEVELNAME);
                    menu.setSelfPowerLabel(string.Empty);
                    menu.setSelfLimitGachaLabel(string.Empty);
                    menu.setSelfLevel(LocalCache.Gamer.Level + string.Empty);
                }
            }
        }

        /// <summary>
        /// Row builder for strength ladder rows. It takes a pooled row from caches[0] and fills it.
        /// It returns null when the item is not a StrengthLadder or the pool is empty, and cacheIdx
        /// is always 0.
        /// </summary>
        protected GameObject transToPowerGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
        {
            cacheIdx = 0;
            if (obj is StrengthLadder)
            {
                cacheIdx = 0;
                Queue<GameObject> cache = caches[cacheIdx];
                if (cache.Count > 0)
                {
                    GameObject window = cache.Dequeue();
                    StrengthLadder displayUser = (StrengthLadder)obj;

                    // The button argument is the ladder Key as a string. onItemClick receives it
                    // and matches it against strengthList.
                    window.GetComponent<UIButtonMessageWithArg>().args = displayUser.Key + string.Empty;
                    window.GetComponent<UIButtonMessageWithArg>().enabled = true;

                    UIRefrence references = window.GetComponent<UIRefrence>();
                    references.objs[ITEM_NAME].GetComponent<UILabel>().text = displayUser.Display.GamerName;
                    // Ranks 1 to 3 get their own background and a rank image named "r" plus the
                    // rank, such as "r3", with the number text cleared. Other ranks show the
                    // number on the plain background.
                    if (displayUser.Rank <= 3 && displayUser.Rank > 0)
                    {
                        references.objs[ITEM_BG].GetComponent<UISprite>().spriteName = bgName[displayUser.Rank];
                        references.objs[ITEM_RANK].GetComponent<UILabel>().text = string.Empty;
                        references.objs[ITEM_IMGRANK].SetActive(true);
                        references.objs[ITEM_IMGRANK].GetComponent<UISprite>().spriteName = "r" + displayUser.Rank;
                    }
                    else
                    {
                        references.objs[ITEM_IMGRANK].SetActive(false);
                        references.objs[ITEM_RANK].GetComponent<UILabel>().text = displayUser.Rank + string.Empty;
                        references.objs[ITEM_BG].GetComponent<UISprite>().spriteName = bgName[0];
                    }                    
                    // All three label slots are written every time, because a dequeued row may
                    // still hold text set by another tab's builder.
                    references.objs[ITEM_LABEL].GetComponent<UILabel>().text = string.Empty;
                    references.objs[ITEM_POWERLABEL].GetComponent<UILabel>().text = TxtConstants.TXT_FORMATIONPOWER;
                    references.objs[ITEM_LIMITGACHALABEL].GetComponent<UILabel>().text = string.Empty;
                    int power = (int)displayUser.CompareValue;
                    references.objs[ITEM_DESC].GetComponent<UILabel>().text = power + string.Empty;

                    HeroDisplaySimple heroSimple = null;
                    HeroContainer leaderHero = null;
                    // The head shows the first hero in the entry's hero list. When that list is
                    // empty it falls back to hero ID 1, so a head is always drawn.
                    if (displayUser.Display.HeroList.Count > 0)
                    {
                        heroSimple = displayUser.Display.HeroList[0];
                        leaderHero = HeroUtils.convertToHeroContainer(heroSimple.HeroID, 0, 0, null, 0);
                    }
                    else
                    {
                        leaderHero = HeroUtils.convertToHeroContainer(1, 0, 0, null, 0);
                    }
                    HeroHeadComponent header = null;
                    // The head slot is set to 0.7 scale on every fill. This also brings it back
                    // after the limited gacha builder has shrunk it to zero.
                    references.objs[ITEM_POS].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    List<HeroHeadComponent.HeroHeadPart> argsGropPower = new List<HeroHeadComponent.HeroHeadPart>();
                    argsGropPower.Add(HeroHeadComponent.HeroHeadPart.commonBG);
                    // An existing head under the slot is reused. Otherwise one is taken from
                    // ComponentCache for the slot, and its position and scale are reset so it sits
                    // at the slot's origin.
                    if (references.objs[ITEM_POS].transform.childCount > 0)
                    {
                        Transform heroObj = references.objs[ITEM_POS].transform.GetChild(0);

                        header = heroObj.GetComponent<HeroHeadComponent>();
                        header.setHeadWithArgs(leaderHero, argsGropPower);

                    }
                    else
                    {
                        header = ComponentCache.GetInstance().Take<HeroHeadComponent>(references.objs[ITEM_POS], string.Empty);
                        header.transform.localPosition = Vector3.zero;
                        header.transform.localScale = Vector3.one;
                        header.setHeadWithArgs(leaderHero, argsGropPower);

                    }
                    if (!cachedHead.Contains(header.gameObject))
                    {
                        cachedHead.Add(header.gameObject);
                    }

                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// 转换成item的gameobject对象
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="caches"></param>
        /// <param name="cacheIdx"></param>
        /// <returns></returns>
        protected GameObject transToLevelGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
        {
            cacheIdx = 0;
            if (obj is LevelLadder)
            {
                cacheIdx = 0;
                Queue<GameObject> cache = caches[cacheIdx];
                if (cache.Count > 0)
                {
                    GameObject window = cache.Dequeue();
                    LevelLadder displayUser = (LevelLadder)obj;

                    // The button argument is the ladder Key; onItemClick looks it up in levelList
                    // for all three level-style tabs.
                    window.GetComponent<UIButtonMessageWithArg>().args = displayUser.Key + string.Empty;
                    window.GetComponent<UIButtonMessageWithArg>().enabled = true;

                    UIRefrence references = window.GetComponent<UIRefrence>();
                    references.objs[ITEM_NAME].GetComponent<UILabel>().text = displayUser.Display.GamerName;
                    if (displayUser.Rank == 1 || displayUser.Rank == 2 || displayUser.Rank == 3)
                    {
                        references.objs[ITEM_BG].GetComponent<UISprite>().spriteName = bgName[displayUser.Rank];
                        references.objs[ITEM_RANK].GetComponent<UILabel>().text = string.Empty;
                        references.objs[ITEM_IMGRANK].SetActive(true);
                        references.objs[ITEM_IMGRANK].GetComponent<UISprite>().spriteName = "r" + displayUser.Rank;
                    }
                    else
                    {
                        references.objs[ITEM_IMGRANK].SetActive(false);
                        references.objs[ITEM_RANK].GetComponent<UILabel>().text = displayUser.Rank + string.Empty;
                        references.objs[ITEM_BG].GetComponent<UISprite>().spriteName = bgName[0];
                    }
                    references.objs[ITEM_LABEL].GetComponent<UILabel>().text = TxtConstants.TXT_LEVELNAME;
                    references.objs[ITEM_POWERLABEL].GetComponent<UILabel>().text = string.Empty;
                    references.objs[ITEM_LIMITGACHALABEL].GetComponent<UILabel>().text = string.Empty;

                    // On the level tab the ranked value itself is the level, so CompareValue is
                    // shown. On recharge and spending tabs CompareValue is the ranked amount, and
                    // the row shows the gamer's display level instead.
                    if (currentTabIndex == TAB_LEVEL)
                    {
                        references.objs[ITEM_DESC].GetComponent<UILabel>().text = (int)displayUser.CompareValue + string.Empty;
                    }
                    else
                    {
                        references.objs[ITEM_DESC].GetComponent<UILabel>().text = displayUser.Display.Level + string.Empty;
                    }
                    HeroDisplaySimple heroSimple = null;
                    HeroContainer leaderHero = null;
                    if (displayUser.Display.HeroList.Count > 0)
                    {
                        heroSimple = displayUser.Display.HeroList[0];

                        leaderHero = HeroUtils.convertToHeroContainer(heroSimple.HeroID, 0, 0, null, 0);
                    }
                    else
                    {
                        leaderHero = HeroUtils.convertToHeroContainer(1, 0, 0, null, 0);
                    }
                    // Head setup matches the strength builder: 0.7 slot scale, reuse the child
                    // head or take one from ComponentCache.
                    HeroHeadComponent header = null;
                    references.objs[ITEM_POS].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    List<HeroHeadComponent.HeroHeadPart> argsGropPower = new List<HeroHeadComponent.HeroHeadPart>();
                    argsGropPower.Add(HeroHeadComponent.HeroHeadPart.commonBG);
                    if (references.objs[ITEM_POS].transform.childCount > 0)
                    {
                        Transform heroObj = references.objs[ITEM_POS].transform.GetChild(0);

                        header = heroObj.GetComponent<HeroHeadComponent>();
                        header.setHeadWithArgs(leaderHero, argsGropPower);

                    }
                    else
                    {
                        header = ComponentCache.GetInstance().Take<HeroHeadComponent>(references.objs[ITEM_POS], string.Empty);
                        header.transform.localPosition = Vector3.zero;
                        header.transform.localScale = Vector3.one;
                        header.setHeadWithArgs(leaderHero, argsGropPower);

                    }
                    if (!cachedHead.Contains(header.gameObject))
                    {
                        cachedHead.Add(header.gameObject);
                    }

                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// 转换成item的gameobject对象
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="caches"></param>
        /// <param name="cacheIdx"></param>
        /// <returns></returns>
        protected GameObject transToGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
        {
            cacheIdx = 0;
            if (obj is ArenaGamerDisplay)
            {
                cacheIdx = 0;
                Queue<GameObject> cache = caches[cacheIdx];
                if (cache.Count > 0)
                {
                    GameObject window = cache.Dequeue();
                    ArenaGamerDisplay displayUser = (ArenaGamerDisplay)obj;

                    window.GetComponent<UIButtonMessageWithArg>().args = displayUser.GamerID + string.Empty;
                    window.GetComponent<UIButtonMessageWithArg>().enabled = true;

                    UIRefrence references = window.GetComponent<UIRefrence>();
                    references.objs[ITEM_NAME].GetComponent<UILabel>().text = displayUser.Name;
                    // Only ranks 1, 2 and 3 index bgName here, which keeps the index within the
                    // four-entry array.
                    if (displayUser.Rank == 1 || displayUser.Rank == 2 || displayUser.Rank == 3)
                    {
                        references.objs[ITEM_BG].GetComponent<UISprite>().spriteName = bgName[displayUser.Rank];
                        references.objs[ITEM_RANK].GetComponent<UILabel>().text = string.Empty;
                        references.objs[ITEM_IMGRANK].SetActive(true);
                        references.objs[ITEM_IMGRANK].GetComponent<UISprite>().spriteName = "r" + displayUser.Rank;
                    }
                    else
                    {
                        references.objs[ITEM_IMGRANK].SetActive(false);
                        references.objs[ITEM_RANK].GetComponent<UILabel>().text = displayUser.Rank + string.Empty;
                        references.objs[ITEM_BG].GetComponent<UISprite>().spriteName = bgName[0];
                    }
                    references.objs[ITEM_LABEL].GetComponent<UILabel>().text = TxtConstants.TXT_LEVELNAME;
                    references.objs[ITEM_POWERLABEL].GetComponent<UILabel>().text = string.Empty;
                    references.objs[ITEM_LIMITGACHALABEL].GetComponent<UILabel>().text = string.Empty;
                    references.objs[ITEM_DESC].GetComponent<UILabel>().text = displayUser.Level + string.Empty;

                    // The head's hero comes from the entry's battle hero list through HeroHelper,
                    // not from a simple hero list as in the ladder builders.
                    HeroContainer leaderHero = HeroHelper.GetHeroListLeaderByBattleInfo(displayUser.BattleHeroList);
                    HeroHeadComponent header = null;

                    references.objs[ITEM_POS].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    List<HeroHeadComponent.HeroHeadPart> argsGropPower = new List<HeroHeadComponent.HeroHeadPart>();
                    argsGropPower.Add(HeroHeadComponent.HeroHeadPart.commonBG);
                    if (references.objs[ITEM_POS].transform.childCount > 0)
                    {
                        Transform heroObj = references.objs[ITEM_POS].transform.GetChild(0);

                        header = heroObj.GetComponent<HeroHeadComponent>();
                        header.setHeadWithArgs(leaderHero, argsGropPower);

                    }
                    else
                    {
                        header = ComponentCache.GetInstance().Take<HeroHeadComponent>(references.objs[ITEM_POS], string.Empty);
                        header.transform.localPosition = Vector3.zero;
                        header.transform.localScale = Vector3.one;
                        header.setHeadWithArgs(leaderHero, argsGropPower);

                    }
                    if (!cachedHead.Contains(header.gameObject))
                    {
                        cachedHead.Add(header.gameObject);
                    }

                    return window;
                }
            }
            return null;
        }
        /// <summary>
        /// 转换成item的gameobject对象
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="caches"></param>
        /// <param name="cacheIdx"></param>
        /// <returns></returns>
        protected GameObject transToLimitGachaGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
        {
            cacheIdx = 0;
            if (obj is SpecialActivityRankData)
            {
                cacheIdx = 0;
                Queue<GameObject> cache = caches[cacheIdx];
                if (cache.Count > 0)
                {
                    GameObject window = cache.Dequeue();
                    SpecialActivityRankData displayUser = (SpecialActivityRankData)obj;

                    // The row button is disabled, so taps on limited gacha rows never reach
                    // onItemClick.
                    window.GetComponent<UIButtonMessageWithArg>().enabled = false;

                    UIRefrence references = window.GetComponent<UIRefrence>();
                    references.objs[ITEM_NAME].GetComponent<UILabel>().text = displayUser.SpRanking.Name;
                    if (displayUser.Rank <= 3 && displayUser.Rank > 0)
                    {
                        references.objs[ITEM_BG].GetComponent<UISprite>().spriteName = bgName[displayUser.Rank];
                        references.objs[ITEM_RANK].GetComponent<UILabel>().text = string.Empty;
                        references.objs[ITEM_IMGRANK].SetActive(true);
                        references.objs[ITEM_IMGRANK].GetComponent<UISprite>().spriteName = "r" + displayUser.Rank;
                    }
                    else
                    {
                        references.objs[ITEM_IMGRANK].SetActive(false);
                        references.objs[ITEM_RANK].GetComponent<UILabel>().text = displayUser.Rank + string.Empty;
                        references.objs[ITEM_BG].GetComponent<UISprite>().spriteName = bgName[0];
                    }
                    references.objs[ITEM_LABEL].GetComponent<UILabel>().text = string.Empty;
                    references.objs[ITEM_POWERLABEL].GetComponent<UILabel>().text = string.Empty;
                    references.objs[ITEM_LIMITGACHALABEL].GetComponent<UILabel>().text = TxtConstants.TXT_ACTIVELIMITGACHASCORE;

                    // The score shown is the same CompareValue that initList sorted by to give
                    // ranks.
                    int storedScore = displayUser.SpRanking.CompareValue;
                    references.objs[ITEM_DESC].GetComponent<UILabel>().text = storedScore + string.Empty;

                    // A zero scale hides the head slot for this tab without removing the head
                    // object. The other builders set it back to 0.7.
                    references.objs[ITEM_POS].transform.localScale = Vector3.zero;

                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// Tab buttons send their tab id as a string, which int.Parse turns into a number. Clicking
        /// the tab already shown does nothing, so no duplicate query goes out.
        /// </summary>
        private void onTabClick(object arg)
        {
            if (arg == null) return;
            int index = int.Parse((string)arg);
            if (index == currentTabIndex)
            {
                return;
            }
            currentTabIndex = index;
            showList(currentTabIndex);
        }

        /// <summary>
        /// Highlights the tab, then either sends the matching server query or, for the arena tab,
        /// builds the list from history at once.
        /// </summary>
        private void showList(int index)
        {
            menu.showTab(index);
            if (index == TAB_POWER)//综合实力
            {
                // Binding before the query lets the reply reach this panel's Observer methods. The
                // waiting indicator started next is stopped by that reply's handler.
                ClientNotifier.Instance().Bind<PopArenaRankListPanel>(this);
                WaitingManager.getInstance().StartConnecting();
                DataSender.QueryLadder(LadderType.Strength);
            }
            else if (index == TAB_LEVEL)//等级
            {
                ClientNotifier.Instance().Bind<PopArenaRankListPanel>(this);
                WaitingManager.getInstance().StartConnecting();
                DataSender.QueryLadder(LadderType.Level);
            }
            else if (index == TAB_CHARGE)
            {
                ClientNotifier.Instance().Bind<PopArenaRankListPanel>(this);
                WaitingManager.getInstance().StartConnecting();
                DataSender.QueryLadder(LadderType.ChargeRMB);
            }
            else if (index == TAB_CONSUME)
            {
                ClientNotifier.Instance().Bind<PopArenaRankListPanel>(this);
                WaitingManager.getInstance().StartConnecting();
                DataSender.QueryLadder(LadderType.ConsumeRMB);
            }
            else if (index == TAB_LIMITGACHA)
            {
                ClientNotifier.Instance().Bind<PopArenaRankListPanel>(this);
                WaitingManager.getInstance().StartConnecting();
                // The limited gacha query asks for the same activity id that initList later looks
                // up in LocalCache.SpecialActivityList.
                int spID = GamerHelper.getSPLimitGachaID();
                DataSender.QuerySpecialActivity(spID);
            }
            else
            {
                // The arena tab and any id outside the known tabs end up here and are built from
                // history without a query.
                initList();
            }
        }

        /// <summary>
        /// 刷新限时活动榜单
        /// </summary>
        /// <param name="evt"></param>
        [Observer(NotifyType.SpecialActivityUpdate)]
        public void updateSpReward(GameEvent evt)
        {
            // The reply unbinds the panel and stops the waiting indicator before rebuilding.
            // initList then reads the activity from LocalCache itself, so no list is copied here.
            ClientNotifier.Instance().Unbind<PopArenaRankListPanel>(this);
            WaitingManager.getInstance().StopConnecting();

            initList();
        }
        /// <summary>
        /// 刷新充值榜单
        /// </summary>
        /// <param name="evt"></param>
        [Observer(NotifyType.LadderUpdate_Charge)]
        public void QueryChargeDone(GameEvent evt)
        {
            ClientNotifier.Instance().Unbind<PopArenaRankListPanel>(this);
            WaitingManager.getInstance().StopConnecting();
            // Stores the fresh ladder. initList copies its ranked rows into levelList, which is
            // where onItemClick looks.
            chargeList = LocalCache.ChargeLadderList;

            initList();

        }
        /// <summary>
        /// 刷新消费榜单
        /// </summary>
        /// <param name="evt"></param>
        [Observer(NotifyType.LadderUpdate_Consume)]
        public void QueryConsumeDone(GameEvent evt)
        {
            ClientNotifier.Instance().Unbind<PopArenaRankListPanel>(this);
            WaitingManager.getInstance().StopConnecting();
            consumeList = LocalCache.ConsumeLadderList;

            initList();

        }
        /// <summary>
        /// 刷新等级榜单
        /// </summary>
        /// <param name="evt"></param>
        [Observer(NotifyType.LadderUpdate_Level)]
        public void QueryLevelDone(GameEvent evt)
        {
            ClientNotifier.Instance().Unbind<PopArenaRankListPanel>(this);
            WaitingManager.getInstance().StopConnecting();
            // Replaces levelList with the fresh level ladder, undoing any recharge or spending
            // rows a previous tab left there.
            levelList = LocalCache.LevelLadderList;

            initList();

        }
        /// <summary>
        /// 刷新实力榜单
        /// </summary>
        /// <param name="evt"></param>
        [Observer(NotifyType.LadderUpdate_Strength)]
        public void QueryPowerDone(GameEvent evt)
        {
            ClientNotifier.Instance().Unbind<PopArenaRankListPanel>(this);
            WaitingManager.getInstance().StopConnecting();
            // Stores the fresh ladder, which initList then filters and writes back into
            // strengthList.
            strengthList = LocalCache.StrengthLadderList;

            initList();

        }

        /// <summary>
        /// 列表中item的点击事件
        /// </summary>
        /// <param name="arg"></param>
        private void onItemClick(object arg)
        {
            // The argument is the string a row builder put in the row's button, either a ladder
            // Key or a GamerID. An empty string is ignored.
            string gid = (string)arg;
            if (gid.Equals(string.Empty))
            {
                return;
            }

            ArenaGamerDisplay display = new ArenaGamerDisplay();
            string compareValue = "-";
            // The type sent to the callback is 1 for strength, 0 for level, recharge and spending,
            // and 2 for arena. compareValue stays "-" unless a branch sets it.
            int type = 2;
            if (currentTabIndex == TAB_POWER)
            {
                // Keys are compared as strings because the button argument is text. The match is
                // the first entry whose Key text equals the tapped argument.
                StrengthLadder ladder = strengthList.Find(s => (s.Key + string.Empty).Equals(gid));
                display.Name = ladder.Display.GamerName;
                display.Rank = ladder.Rank;
                display.Level = ladder.Level;

                List<BattleHeroInfo> battleHeros = new List<BattleHeroInfo>();
                // Each simple hero becomes a BattleHeroInfo with its MobID from the hero source,
                // its level and rank, and an empty skill list, so the callback gets the same shape
                // as an arena entry.
                foreach (HeroDisplaySimple bhd in ladder.Display.HeroList)
                {
                    BattleHeroInfo battleHero = new BattleHeroInfo();
                    HeroSource hero = HeroHelper.GetHeroByHeroID(bhd.HeroID);
                    battleHero.MobID = hero.MobID;
                    battleHero.Level = bhd.Level;
                    battleHero.SkillList = new List<MobSkill>();
                    battleHero.Rank = bhd.Rank;
                    battleHeros.Add(battleHero);
                }
                display.BattleHeroList = battleHeros;
                compareValue = ladder.CompareValue + string.Empty;
                type = 1;
            }
            else if (currentTabIndex == TAB_LEVEL || currentTabIndex == TAB_CHARGE || currentTabIndex == TAB_CONSUME)
            {
                LevelLadder ladder = levelList.Find(s => (s.Key + string.Empty).Equals(gid));
                display.Name = ladder.Display.GamerName;
                display.Rank = ladder.Rank;
                // Recharge and spending rows carry the amount in CompareValue, so the level comes
                // from the display. On the level tab CompareValue is the level itself.
                if (currentTabIndex == TAB_CHARGE || currentTabIndex == TAB_CONSUME)
                {
                    display.Level = ladder.Display.Level;
                }
                else
                {
                    display.Level = (int)ladder.CompareValue;
                }

                List<BattleHeroInfo> battleHeros = new List<BattleHeroInfo>();
                foreach (HeroDisplaySimple bhd in ladder.Display.HeroList)
                {
                    BattleHeroInfo battleHero = new BattleHeroInfo();
                    HeroSource hero = HeroHelper.GetHeroByHeroID(bhd.HeroID);
                    battleHero.MobID = hero.MobID;
                    battleHero.Level = bhd.Level;
                    battleHero.SkillList = new List<MobSkill>();
                    battleHero.Rank = bhd.Rank;
                    battleHeros.Add(battleHero);
                }
                display.BattleHeroList = battleHeros;
                type = 0;
            }
            else
            {
                // Arena taps reuse the history entry directly. Its formation power is computed
                // from its battle heroes and sent as the compare text.
                display = (ArenaGamerDisplay)history.Find(ag => (ag.GamerID + string.Empty).Equals(gid));
                List<HeroContainer> heros = HeroHelper.GetHeroListByBattleInfo(display.BattleHeroList);
                compareValue = Calculator.calculatorFormationPower(heros) + string.Empty;
                type = 2;
            }
            if (itemCallBack != null)
            {
                // The callback receives a three-item list, in order: the display entry, the
                // compare text and the type.
                List<object> arguments = new List<object>();
                arguments.Add(display);
                arguments.Add(compareValue);
                arguments.Add(type);
                itemCallBack(arguments);
            }

        }

        /// <summary>
        /// Expects a three-item list: the item callback, the arena history and the starting tab id.
        /// Null items leave the current value in place.
        /// </summary>
        public override void open(object arg)
        {
            if (arg != null)
            {
                List<object> args = (List<object>)arg;
                if (args[0] != null)
                {
                    itemCallBack = (OnEvent)args[0];
                }
                if (args[1] != null)
                {
                    history = (List<ArenaGamerDisplay>)args[1];
                }
                if (args[2] != null)
                {
                    currentTabIndex = (int)args[2];
                }
            }

            // Builds the prefab asynchronously. onInstantiated then finishes setup and loads the
            // first tab.
            UIManager.getInstance().openUI(PopArenaRankListPanel.UI_PREFAB, onOpenCompleted, onInstantiated, anchor);
        }

        /// <summary>
        /// Closes the menu if the window was built, then destroys this panel's own game object.
        /// </summary>
        public override void destory(object arg)
        {
            if (menu != null)
            {
                menu.close();
            }
            Destroy(this.gameObject);

        }
    }
}
