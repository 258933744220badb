/*
 * Drives the time-limited campaign menu: open loads a detail panel and a chapter tab list, binds
 * to a campaign-list update, sends a query, and lays out the tabs by moving them between a holding
 * container and a grid container. Selecting a chapter, whether from the open argument, the first
 * accessible tab or a click, loads its campaign histories into clist. The detail text, the
 * campaign buttons, the drop preview and the challenge popup all read clist. Update turns tabs
 * back on two frames after each layout pass and refreshes the countdown once a second. freeItems
 * runs in hide and destory so the tabs return to the holding container that the next layout pass
 * walks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ui;
using UnityEngine;
using utils;
using model;
using COTK;
using COTK.Utils;
using DrasaNia.Framework;
using System.Linq;

public class UIActiveBattleMenuManager : NUIManager
{
    protected const string UI_PREFAB = "UIActiveBattleMenuPanel";
    protected const string LIST_PREFAB = "UIActiveBattleMenuMap";
    protected const string BG_PREFAB = "UIFullBG";

    protected GameObject window;
    protected UIActiveBattleMenu menu;
    protected GameObject menuList;
    protected UIBattleMenuList mapList;
    protected PopBattleChapterListManager chapterList;
    protected UIRefrence itemlist;
    protected GameObject windowBG;
    /// <summary>
    /// Chapter to preselect, in "a-b" form, taken from the first open argument; when empty, the
    /// first accessible tab is selected instead.
    /// </summary>
    private string chapter = string.Empty;
    protected int currentBattleFieldIndex;
    /// <summary>
    /// Entry last picked by onCampaignClick; onChallengeClick reads its cost, prefix and ID from
    /// it.
    /// </summary>
    private CYMEZO.Game.CampaignHistory campaign;
    private GameObject HintIcon;
    private bool isHint = false;
    /// <summary>
    /// Time of the last once-per-second panel refresh done in Update.
    /// </summary>
    private float lastTime;
    private PopBattleConditionManager popMgr;
    private GameObject battleEfx;
    /// <summary>
    /// Histories of the selected chapter, sorted by CampaignID; campaign button i maps to clist[i],
    /// and the click index i+1 maps to the same entry.
    /// </summary>
    private List<CYMEZO.Game.CampaignHistory> clist = new List<CYMEZO.Game.CampaignHistory>();
    /// <summary>
    /// Frame of the last initBattlelist layout, or -1 when no deferred tab activation is pending.
    /// </summary>
    private int frameCount = -1;

    public UIActiveBattleMenuManager()
    {
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            // The argument is a list whose first item is the chapter key and whose second is the
            // caller's background; both indices are read, so the list needs two entries even when
            // they are null.
            List<object> args = (List<object>)arg;

            if (args[0] != null)
            {
                chapter = (string)args[0];
            }

            if (args[1] != null)
            {
                windowBG = (GameObject)args[1];
                // The caller's background stays hidden while this menu is open and is shown again
                // in destory.
                windowBG.SetActive(false);
            }
        }
        // The instantiate callbacks pair with the prefabs in order: the panel goes to
        // onInstantiated and the tab list to onListInstantiated.
        UIManager.getInstance().openUI(new string[] { UI_PREFAB, LIST_PREFAB }, new OnOpenComplete(onOpenCompleted), new OnInstantiateOver[] { new OnInstantiateOver(onInstantiated), new OnInstantiateOver(onListInstantiated) }, anchor, true);
        
    }

    /// <summary>
    /// Moves every tab out of the grid container back into the holding container, so the next
    /// initBattlelist finds the inaccessible tabs there again.
    /// </summary>
    private void freeItems()
    {
        UIRefrence reff = menuList.GetComponent<UIRefrence>();
        GameObject tabList = reff.objs[1];
        UIRefrence tabsRef = tabList.GetComponent<UIRefrence>();
        GameObject clipList = reff.objs[0];
        UIRefrence listRef = clipList.GetComponent<UIRefrence>();
        GameObject listCont = listRef.objs[0];

        // Always takes child 0 and decrements i so the index stays at 0; each reparent shrinks
        // childCount, and the loop ends once the grid container is empty.
        for (int i = 0; i < listCont.transform.childCount; i++)
        {
            UnityEngine.Transform child = listCont.transform.GetChild(0);
            child.parent = tabList.transform;
            child.localPosition = Vector3.zero;
            child.localScale = Vector3.one;
			i--;
        }
    }

    /// <summary>
    /// Full teardown: unlike hide, it closes the condition popup and chapter list instead of hiding
    /// them, shows the caller's background again, restores the main camera and both bars, and
    /// destroys this object.
    /// </summary>
    public override void destory(object arg)
    {
        freeItems();
        freeCache();
        if (battleEfx != null)
        {
            Destroy(battleEfx);
        }
        if (windowBG != null)
        {
            windowBG.SetActive(true);
        }
        if (popMgr != null)
        {
            popMgr.close();
        }
        if (HintIcon != null)
        {
            Destroy(HintIcon);
        }

        if (chapterList != null)
        {
            chapterList.close();
        }
        if (mapList != null)
        {
            mapList.close();
        }
        if (menu != null)
        {
            menu.close();
        }

        GameManager.getInstance().restoreMainCamera();

        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);

        Destroy(gameObject);
    }

    /// <summary>
    /// Keeps the caller's background hidden and the camera paused; the popup and chapter list are
    /// only hidden so reopen can bring them back, while both panels are closed and rebuilt by
    /// reopen.
    /// </summary>
    public override void hide(object arg)
    {
        freeItems();
        if (popMgr != null)
        {
            popMgr.hide();
        }
        if (HintIcon != null)
        {
            Destroy(HintIcon);
        }
        if (chapterList != null)
        {
            chapterList.hide();
        }
        if (mapList != null)
        {
            mapList.close();
        }
        if (menu != null)
        {
            menu.close();
        }
    }

    public override void reopen(object arg)
    {
        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
        // Re-instantiating both prefabs runs onListInstantiated again, which rebinds the notifier
        // and sends the campaign query again.
        UIManager.getInstance().openUI(new string[] { UI_PREFAB, LIST_PREFAB }, new OnOpenComplete(onOpenCompleted), new OnInstantiateOver[] { new OnInstantiateOver(onInstantiated),  new OnInstantiateOver(onListInstantiated) }, anchor, true);
        if (chapterList != null)
        {
            chapterList.reopen();
        }
        if (popMgr != null)
        {
            popMgr.reopen();
        }
    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<UIActiveBattleMenu>();
            menu.registBackClick(new OnEvent(onBackClick));
            menu.registBattleClick(new OnEvent(onCampaignClick));
            menu.registCloseClick(new OnEvent(close));
            // The countdown and level-requirement roots stay hidden until onBattleClick decides
            // which one to show.
            NGUItools.ShowGameObject(menu.rootTime, false);
            NGUItools.ShowGameObject(menu.rootLevel, false);
            // On first open clist is empty and no prefix is given, so the text fields are cleared
            // and every campaign button is hidden until a chapter is chosen.
            refreshCampaignData(clist, string.Empty);
            refreshCampaignButton(clist);
        }
    }

    void initData()
    {
        // The binding and the waiting indicator started here are both ended in QueryResult when
        // the reply arrives.
        ClientNotifier.Instance().Bind<UIActiveBattleMenuManager>(this);
        WaitingManager.getInstance().StartConnecting();
        COTK.Controllers.DataSender.QueryTimeLimitCampaign();
    }

    void onOpenCompleted(GameObject go)
    {
        // An explicit chapter wins over the first accessible tab that initBattlelist stored in
        // activePrefix.
        if (chapter != null && !(chapter.Equals(string.Empty)))
        {
            onBattleClick(chapter);
        }
        else if (!activePrefix.Equals(string.Empty))
        {
            onBattleClick(activePrefix);
        }
    }

    private void onListInstantiated(GameObject window)
    {
        menuList = window;
        if (menuList != null)
        {
            mapList = menuList.GetComponent<UIBattleMenuList>();
            mapList.registBattleClick(new OnEvent(onBattleClick));
            loadBgCount = 0;
            // The layout is built here from cached data and built again in QueryResult once the
            // server reply arrives.
            initData();
            GameManager.getInstance().pauseMainCamera();

            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
            initBattlelist();
        }
    }

    [Observer(NotifyType.CampaignEntryListUpdate)]
    public void QueryResult(GameEvent evt)
    {
        // Unbinding means only the first update after each query triggers a relayout.
        ClientNotifier.Instance().Unbind<UIActiveBattleMenuManager>(this);
        WaitingManager.getInstance().StopConnecting();
        initBattlelist();
    }

    void Update()
    {
        // Deferred by at least two frames after initBattlelist: with layout at frame 100, the test
        // 100 < frame - 1 first holds at frame 102. Resetting frameCount first makes it run once
        // per layout.
        if (menuList != null && frameCount != -1 && frameCount < Time.frameCount - 1)
        {
            frameCount = -1;
            UIRefrence refference = menuList.GetComponent<UIRefrence>();
            GameObject tabList = refference.objs[1];
            UIRefrence tabsRef = tabList.GetComponent<UIRefrence>();
            GameObject clipList = refference.objs[0];
            UIRefrence listRef = clipList.GetComponent<UIRefrence>();
            GameObject listCont = listRef.objs[0];

            int tabAllLength = tabsRef.objs.Length;
            for (int texLength = 0; texLength < tabAllLength; texLength++)
            {
                // Tab i is shown when chapter 1-(i+1) has any campaign source, whether it was laid
                // out as accessible or greyed; initBattlelist left every tab inactive.
                List<CYMEZO.Game.CampaignSource> cClist = CampaignHelper.GetCampaignSourceByChapter(1, texLength + 1, CYMEZO.Game.CampaignType.TimeLimit);
                if (cClist.Count > 0)
                {
                    tabsRef.objs[texLength].SetActive(true);

                }
                else
                {
                    tabsRef.objs[texLength].SetActive(false);
                }
            }

            // Repositions the grid once tab visibility has been settled.
            listCont.GetComponent<UIGrid>().Reposition();
        }

        if (menu != null)
        {
            // Once a second the panel text and countdown are rebuilt from clist and activePrefix.
            if (Time.time - lastTime > 1.0f)
            {
                lastTime = Time.time;
                refreshCampaignData(clist, activePrefix);
            }
        }
    }

    void initBattlelist()
    {

        if (menuList != null)
        {
			// Both lookups are rebuilt from scratch on each pass, so the call from QueryResult
			// replaces the results of the first pass.
			listObjs.Clear();
			closePrefixList.Clear();
			int serverId = 0;
			if(chapter != null && !(chapter.Equals(string.Empty))){
				string[] chapters = chapter.Split(new char[]{'-'});
				serverId = int.Parse(chapters[1]);
			}
            UIRefrence refference = menuList.GetComponent<UIRefrence>();
            GameObject tabList = refference.objs[1];
            UIRefrence tabsRef = tabList.GetComponent<UIRefrence>();
            List<GameObject> tabObjs = new List<GameObject>();
            GameObject clipList = refference.objs[0];
            UIRefrence listRef = clipList.GetComponent<UIRefrence>();
            GameObject listCont = listRef.objs[0];

            // mapId stays 0, so every tab belongs to map 1 and the keys read "1-1", "1-2" and so
            // on.
            int mapId = 0;
            int tabAllLength = tabsRef.objs.Length;
            for (int tabListIndex = 0; tabListIndex < tabAllLength; tabListIndex++)
            {
                List<CYMEZO.Game.CampaignHistory> histories = CampaignHelper.GetCampaignHistory(LocalCache.Gamer, mapId + 1, tabListIndex + 1, CYMEZO.Game.CampaignType.TimeLimit);
                // Only histories whose campaign is accessible count; a tab with none is recorded
                // in closePrefixList and laid out grey.
                histories = histories.FindAll(c => { return COTK.Controllers.Helpers.ActivityCampaignHelper.IsAccessible(c.CampaignID); }
			                                  );
                string prefix = (mapId + 1) + "-" + (tabListIndex + 1);
                if (histories.Count > 0)
                {
                    tabObjs.Add(tabsRef.objs[tabListIndex]);
					// activePrefix keeps the first accessible tab and is never overwritten once
					// set, so a selected chapter survives later passes.
					if(activePrefix.Equals(string.Empty)){
						activePrefix = prefix;
					}
                }
				else {
					closePrefixList.Add(prefix);
				}
                UIRefrence itemRef = tabsRef.objs[tabListIndex].GetComponent<UIRefrence>();
                itemRef.objs[0].GetComponent<UILabel>().text =LanguageCache.Get("activity-"+prefix) ;
                // Every tab is keyed by prefix, accessible or not, so onBattleClick can attach the
                // selection effect to any of them.
                listObjs.Add((mapId + 1) + "-" + (tabListIndex + 1), tabsRef.objs[tabListIndex]);
            }

            // sortId numbers the accessible tabs first: with 1-1 open, 1-2 closed and 1-3 open,
            // the names become 0 for 1-1, 1 for 1-3 and 2 for 1-2.
            int sortId = 0;
            for (int i = 0; i < tabObjs.Count; i++)
            {
                tabObjs[i].transform.parent = listCont.transform;
                tabObjs[i].transform.localPosition = Vector3.zero;
                tabObjs[i].transform.localScale = Vector3.one;
                tabObjs[i].name = sortId + string.Empty;
                NGUItools.SpriteChangeToColor(tabObjs[i], Color.white, true);
                // Tabs stay inactive until Update turns them on after the deferred frame check.
                tabObjs[i].SetActive(false);
                sortId++;
            }

            // There is no increment: child 0 is moved each time and childCount shrinks, so the
            // loop drains whatever is left in the holding container.
            for (int i = 0; i < tabList.transform.childCount; )
            {
                UnityEngine.Transform child = tabList.transform.GetChild(0);

                child.parent = listCont.transform;
                child.localPosition = Vector3.zero;
                child.localScale = Vector3.one;
                NGUItools.SpriteChangeToGrey(child.gameObject, true);
                child.gameObject.name = sortId + string.Empty;
                child.gameObject.SetActive(false);
                sortId++;
            }

            // Arms the deferred tab activation in Update.
            frameCount = Time.frameCount;
        }
    }

    void onBGInstantiated(GameObject window)
    {
        windowBG = window;
        if (windowBG != null)
        {
            // Hides the first two referenced children of the background, then applies the same
            // camera pause and bar hiding as onListInstantiated.
            UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
            UIRefrence reff = bgMenu.GetComponent<UIRefrence>();
            reff.objs[0].SetActive(false);
            reff.objs[1].SetActive(false);
            GameManager.getInstance().pauseMainCamera();
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
        }
    }

    void onItemOpenCompleted()
    {
    }


    void onBattleClick(object arg)
    {
        if (arg != null)
        {
            // Releases pooled reward icons before a new chapter is shown.
            freeCache();
            string prefix = (string)arg;
            // Only the first two '-' parts are used, both for the listObjs key and for the chapter
            // numbers.
            string[] prefixes = prefix.Split(new char[] { '-' });
			activePrefix = prefix;
            // The selection effect is created once, then moved under whichever tab is selected.
            if (battleEfx == null)
            {
                battleEfx = UnityEngine.Object.Instantiate(Resources.Load("FX/iconSelect")) as GameObject;
            }
            battleEfx.transform.parent =listObjs[prefixes[0]+"-"+prefixes[1]].transform;
            battleEfx.transform.localPosition = new Vector3(0, 0, 0);
            battleEfx.transform.localScale = Vector3.one;


            clist = CampaignHelper.GetCampaignHistory(LocalCache.Gamer, int.Parse(prefixes[0]), int.Parse(prefixes[1]), CYMEZO.Game.CampaignType.TimeLimit);
            // currentLevel becomes the lowest StarLevel among the histories, e.g. 12 for levels 15
            // and 12; it stays int.MaxValue when there are none.
            int currentLevel = int.MaxValue;
            clist.ForEach(c =>
            {
                currentLevel = c.StarLevel < currentLevel ? c.StarLevel : currentLevel;
            });
            // An empty chapter gets a single history with CampaignID 1, so the refresh calls below
            // see a non-empty list.
            if (clist.Count == 0)
            {
                CYMEZO.Game.CampaignHistory hh = new CYMEZO.Game.CampaignHistory();
                hh.CampaignID = 1;
                clist.Add(hh);
            }
            // Sorted by CampaignID so button positions follow campaign order.
            clist.Sort(new SortComparator<CYMEZO.Game.CampaignHistory, int>(h => h.CampaignID, false));
            refreshCampaignData(clist, activePrefix);
            refreshDropData(clist, activePrefix);
            // A closed chapter shows no campaign buttons and the level row instead of the
            // countdown; the tip explains either the level shortfall or, when the level suffices,
            // gives the chapter's localized "-d" text.
            if (closePrefixList.Contains(prefix))
            {
                refreshCampaignButton(new List<CYMEZO.Game.CampaignHistory>());
                NGUItools.ShowGameObject(menu.rootTime, false);
                NGUItools.ShowGameObject(menu.rootLevel, true);

                menu.setRequireLevel(string.Empty);
                // Example: a lowest StarLevel of 20 with gamer level 18 shows the unlock text and
                // the not-enough-level tip, both with 20.
                if (currentLevel < int.MaxValue && LocalCache.Gamer.Level < currentLevel)
                {
                    menu.setRequireLevel(string.Format(TxtConstants.TXT_GAMERLEVELUNLOCK, currentLevel));
                    TipsManager.GetInstance().ShowTips(string.Format(TxtConstants.TXT_LEVELNOTENOUGH, currentLevel));
                }
                else
                {
					TipsManager.GetInstance().ShowTips(LanguageCache.Get("activity-"+prefix+"-d"));

                }
            }
            else
            {
                NGUItools.ShowGameObject(menu.rootTime, true);
                NGUItools.ShowGameObject(menu.rootLevel, false);
                refreshCampaignButton(clist);
            }
        }
    }

    void refreshCampaignButton(List<CYMEZO.Game.CampaignHistory> clist)
    {
        if (menu != null)
        {
            int btnCampaignWidth = 0;
            if (clist.Count > 0)
            {
                // The 420-wide row is split evenly with integer division: three campaigns get 140
                // each and seven get 60.
                btnCampaignWidth = 420 / clist.Count;
            }
            // Buttons past the list length are hidden, so an empty list hides them all.
            for (int i = 0; i < menu.btnCampaign.Length; i++)
            {
                if (i >= clist.Count)
                {
                    NGUItools.ShowGameObject(menu.btnCampaign[i].gameObject, false);
                }
                else
                {
                    NGUItools.ShowGameObject(menu.btnCampaign[i].gameObject, true);
                    UIRefrence reff = menu.btnCampaign[i].GetComponent<UIRefrence>();
                    string tabName = clist[i].Data.Name;
                    // A name containing '·' shows only its second segment, e.g. "A·B" shows "B".
                    string[] tabNames = tabName.Split(new char[] { '·' });
                    if (tabNames.Length > 1)
                    {
                        reff.objs[0].GetComponent<UILabel>().text = tabNames[1];
                    }
                    else
                    {
                        reff.objs[0].GetComponent<UILabel>().text = tabName;
                    }
                    menu.btnCampaign[i].GetComponent<UISprite>().width = btnCampaignWidth;

                    // Entries above the gamer's level stay visible but grey; onCampaignClick
                    // rejects them with a tip.
                    if (clist[i].Data.RequireLevel > LocalCache.Gamer.Level)
                    {
                        NGUItools.SpriteChangeToGrey(menu.btnCampaign[i], false);
                    }
                    else
                    {
                        NGUItools.SpriteChangeToColor(menu.btnCampaign[i], Color.white, false);
                    }
                }
            }
            menu.heroTable.Reposition();
        }
    }

    void refreshCampaignData(List<CYMEZO.Game.CampaignHistory> clist, string prefix)
    {
        if (menu != null)
        {
            // The remaining count defaults to "-", which stays when the daily limit is 0 or less.
            menu.setRemainTimes("-");
            if (clist.Count > 0)
            {
                CYMEZO.Game.CampaignHistory info = clist[0];
                string starttime = string.Empty;
                // The countdown comes from the first entry only.
                starttime = COTK.Controllers.Helpers.ActivityCampaignHelper.getActiveCampaignTimeDelta(info.CampaignID);
                menu.setTime(starttime);
                if (info.Data.DailyMaxNumber > 0)
                {
                    // Remaining is the first entry's daily max minus DailyTimes summed over all
                    // entries: a max of 5 with 2 and 1 used shows 2.
                    menu.setRemainTimes((info.Data.DailyMaxNumber - getRemainTimes(clist)) + string.Empty);
                }
            }
            else
            {
                string timeString = string.Empty;
                menu.setTime(timeString);
            }
            if (!prefix.Equals(string.Empty))
            {
                string[] prefixes = prefix.Split(new char[] { '-' });
                								menu.setName(LanguageCache.Get("activity-"+prefixes[0]+"-"+prefixes[1]));
				menu.setDesc(LanguageCache.Get("activity-"+prefixes[0]+"-"+prefixes[1]+"-t"));
				// The condition text is looked up twice: the value of the "-d" entry is itself
				// used as a key.
				menu.setCondition(LanguageCache.Get(LanguageCache.Get("activity-"+prefixes[0]+"-"+prefixes[1]+"-d")));
            }
            else
            {
                menu.setName(string.Empty);
                menu.setDesc(string.Empty);
                menu.setCondition(string.Empty);
            }
        }
    }

    void refreshDropData(List<CYMEZO.Game.CampaignHistory> clist, string prefix)
    {
        freeCache();
        // Expects a non-empty "a-b" prefix; both parts are parsed as integers.
        string[] prefixes = prefix.Split(new char[] { '-' });
        List<CYMEZO.Game.CampaignSource> sources = CampaignHelper.GetCampaignSourceByChapter(int.Parse(prefixes[0]), int.Parse(prefixes[1]), CYMEZO.Game.CampaignType.TimeLimit);
        if (sources.Count > 0)
        {
            // The energy cost shows the first source's value only.
            menu.setCost(sources[0].CostEnergy + string.Empty);
            List<CYMEZO.Game.ItemReward> heroItems = new List<CYMEZO.Game.ItemReward>();
            List<CYMEZO.Game.ItemReward> equipItems = new List<CYMEZO.Game.ItemReward>();
            List<CYMEZO.Game.Item> drops = new List<CYMEZO.Game.Item>();
            foreach (CYMEZO.Game.CampaignSource source in sources)
            {
                IList<CYMEZO.Game.ItemDrop> heroDrop = source.HeroDropList;
                IList<CYMEZO.Game.ItemDrop> itemDrop = source.ItemDropList;
                // Drops are deduplicated by ItemID across all sources, separately for heroes and
                // items, so an ID found in both lists appears twice; each one is shown with count
                // 1.
                foreach (CYMEZO.Game.ItemDrop drop in heroDrop)
                {
                    if (!CollectionHelper.Has(heroItems, d => d.ItemID == drop.ItemID))
                    {
                        CYMEZO.Game.ItemReward reward = new CYMEZO.Game.ItemReward();
                        reward.ItemID = drop.ItemID;
                        reward.Number = 1;
                        heroItems.Add(reward);
                        CYMEZO.Game.Item item = ItemHelper.createItem(drop.ItemID, 1);
                        drops.Add(item);
                    }
                }

                foreach (CYMEZO.Game.ItemDrop drop in itemDrop)
                {
                    if (!CollectionHelper.Has(equipItems, d => d.ItemID == drop.ItemID))
                    {
                        CYMEZO.Game.ItemReward reward = new CYMEZO.Game.ItemReward();
                        reward.ItemID = drop.ItemID;
                        reward.Number = 1;
                        equipItems.Add(reward);
                        CYMEZO.Game.Item item = ItemHelper.createItem(drop.ItemID, 1);
                        drops.Add(item);
                    }
                }
            }
            menu.ShowRewards(drops);
        }
    }

    private List<GameObject> heros = new List<GameObject>();
    private List<GameObject> items = new List<GameObject>();
    protected int loadBgCount;
    private Dictionary<string, GameObject> listObjs = new Dictionary<string, GameObject>();
    private string activePrefix = string.Empty;
	private List<string> closePrefixList = new List<string>();

    /// <summary>
    /// Returns every tracked hero head and equipment icon to the shared component pool, restores
    /// its scale, and empties both lists.
    /// </summary>
    void freeCache()
    {
        foreach (GameObject go in heros)
        {
            ui.ComponentCache.GetInstance().Pool<HeroHeadComponent>(go);
            go.transform.localScale = Vector3.one;
        }
        heros.Clear();
        foreach (GameObject go in items)
        {
            ui.ComponentCache.GetInstance().Pool<EquipItemComponent>(go);
            go.transform.localScale = Vector3.one;
        }
        items.Clear();
    }

    void onCampaignClick(object arg)
    {
        if (arg == null) return;
        // arg is the 1-based button index as a string; "2" selects clist[1].
        int index = int.Parse((string)arg);
        if (clist.Count >= index)
        {
            // campaign is set before the level and daily checks, so it holds the last clicked
            // entry even when no popup opens.
            campaign = clist[index - 1];

            CYMEZO.Game.CampaignSource info = clist[index - 1].Data;
            if (info.RequireLevel > LocalCache.Gamer.Level)
            {
                TipsManager.GetInstance().ShowTips(string.Format(TxtConstants.TXT_GAMERLEVELUNLOCK, info.RequireLevel));
                return;
            }
            CYMEZO.Game.CampaignHistory first = clist[0];
            // The daily limit is shared by the chapter: the first entry's DailyMaxNumber is
            // compared with DailyTimes summed over every entry, and a maximum of 0 or less never
            // blocks.
            if (getRemainTimes(clist) >= first.Data.DailyMaxNumber && first.Data.DailyMaxNumber > 0)
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_NOTENOUGHBATTLETIMES, TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null);
            }
            else
            {
                // popMgr is kept so hide, reopen and destory can forward to the popup.
                popMgr = (PopBattleConditionManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopBattleConditionControl", null, false, false);
                if (info != null)
                {
                    List<CYMEZO.Game.CampaignRule> conditions = info.RuleList;
                    popMgr.SetCondition(conditions);
                    CYMEZO.Game.GameValue value = new CYMEZO.Game.GameValue();
                    value.Type = CYMEZO.Game.GameValueType.Energy;
                    value.Value = info.CostEnergy;
                    popMgr.SetLegendInfo(info.RuleList, info.BattleID, info.Name, info.Description, value);
                    popMgr.registerChallengeClick(new System.Action(onChallengeClick));
                    popMgr.setDropList(info.HeroDropList, info.ItemDropList, campaign.DropHistoryList);
                }
            }
        }
    }

    /// <summary>
    /// Returns DailyTimes summed over the list, or 0 when it is empty; callers subtract this from
    /// the daily max.
    /// </summary>
    int getRemainTimes(List<CYMEZO.Game.CampaignHistory> list)
    {
        if (list.Count > 0)
        {
            int totalNumber = 0;
            foreach (CYMEZO.Game.CampaignHistory t in list)
            {
                totalNumber += t.DailyTimes;
            }
            return totalNumber;
        }
        else return 0;
    }

    void onChallengeClick()
    {
        // Stops when the main menu's energy check fails for the chosen entry's cost.
        if (!CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().checkHaveEnoughEnergy(campaign.Data.CostEnergy))
        {
            return;
        }

        CYMEZO.Game.Redirection redirection = new CYMEZO.Game.Redirection();
		redirection.Type = CYMEZO.Game.RedirectionType.TimeLimitCampaign;
		// The redirection stores the chapter as the first two '-' parts of the campaign's prefix,
		// and it is recorded before the enter request is sent.
		string[] prefixes = campaign.Data.Prefix.Split(new char[] { '-' });
		redirection.ID = prefixes[0] + "-" + prefixes[1];
        CYMEZO.UIData.UIDataManager.getInstance().setLastPos(redirection);
        // The waiting indicator stays up while the enter request is pending.
        WaitingManager.getInstance().StartConnecting();

		COTK.Controllers.DataSender.EnterCampaign(campaign.Data.CampaignID, LocalCache.Gamer.CurrentFormationID);
    }

    void onBackClick(object arg)
    {

    }
}
