/*
 * Builds and shows the hero-fragment list. refreshHeroList pairs the player's fragment items and
 * all fragment item sources with a forge recipe to learn how many fragments each hero needs. It
 * orders the entries into groups, filters them by the current tab and hands them to a RecycleList,
 * which builds each row through transToGameobject. Clicking a row opens the merge window when
 * enough fragments are held, or else a popup of campaign sources. onViewSource stores heroChipsCon
 * and fromList before that popup opens, because onListSet reads both when a source is picked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using model;
using ui;
using model.hero;
using COTK.Models;
using COTK.Utils;
using utils;
using OBRONEX.IntroSystem;
using CYMEZO.Game;

public class HeroInfoFragmentListManager : HeroFormationListManager
{

    /// <summary>
    /// Set by onViewSource and read by onListSet, so it holds the hero whose source popup was
    /// opened last.
    /// </summary>
    private HeroContainer heroChipsCon;
    /// <summary>
    /// Campaign sources shown in the popup; onListSet indexes into it with the row index the popup
    /// returns.
    /// </summary>
    private List<CampaignSource> fromList;

    /// <summary>
    /// arg may carry an existing background GameObject; the cast throws if it is another type.
    /// </summary>
    protected override void openList(object arg)
    {
		GameObject tmpBG = null;
        if(arg != null) tmpBG=(GameObject)arg;
        windowBG = tmpBG;
        if (windowBG == null)
        {
			// With no background passed in, BG_PREFAB is loaded and onBgInstantiated runs as its
			// callback; otherwise the given object is reused and isHasBG marks it as supplied.
			ui.UIManager.getInstance ().openUI (new string[]{BG_PREFAB}, onOpenCompleted, new ui.OnInstantiateOver[]{onBgInstantiated}, anchor, true);
        }
        else
        {
            isHasBG = true;
            onBgInstantiated(windowBG);
        }
    }

    protected override void openMain()
    {
		// The prefab names and the instantiate callbacks are matched by position, so their order
		// must stay aligned.
		ui.UIManager.getInstance().openUI(new string[]{"herofragmentList", PANEL_PREFAB}, onOpenCompleted, new ui.OnInstantiateOver[]{onInstantiated, onPanelInstantiated}, anchor, true);
    }

    protected override void refreshHeroList ()
	{
		if (panelMenu.btnSort.active) panelMenu.btnSort.SetActive (false);
		if (!panelMenu.tabButton [TAB_MAT].active) panelMenu.tabButton [TAB_MAT].SetActive (true);

		RecycleList _heroList = window.GetComponentInChildren<RecycleList> ();
		listHeroBtn = new List<GameObject> ();
		List<HeroContainer> _sortHeroList = new List<HeroContainer> ();

		List<Item> _itemList = null;

		_itemList = LocalCache.Gamer.ItemList.FindAll (delegate(Item h) {
			return h.Data.Type == ItemType.HeroFragment;
		});

		// All fragment sources are collected; those matched to owned items are removed in the
		// first loop, so the second loop sees only fragments the player does not own.
		List<ItemSource> _sortList = DrasaNia.Framework.SourceCache<ItemSource>.GetSourceList().ToList<ItemSource>().FindAll (delegate(ItemSource h) {
			return h.Type == ItemType.HeroFragment;
		}).ToList<ItemSource>();

		//按拥有的武将碎片来遍历，目的是将武将碎片带过去
		foreach(Item _itemCon in _itemList)
		{
			// Fragments with no HeroID above zero are skipped.
			if(_itemCon.Data.HeroID > 0)
			{
				HeroContainer _container = HeroUtils.convertToHeroContainer(_itemCon.Data.HeroID, 0, 0);
				_container.FragmentCount = _itemCon.Number;

				// The first non-fragment source for the same hero is taken as the item whose forge
				// recipe uses this fragment. The reagent's Number becomes FragmentTotal; for
				// example, a recipe needing 30 with 12 owned gives FragmentCount 12 and
				// FragmentTotal 30. A hero with no such source or recipe is left out without any
				// log.
				List<ItemSource> _sourcelist = DrasaNia.Framework.SourceCache<ItemSource>.GetSourceList().ToList<ItemSource>();
				ItemSource _getway = _sourcelist.Find(delegate(ItemSource it) {
					return it.HeroID == _itemCon.Data.HeroID && it.Type != ItemType.HeroFragment;
				});
				if(_getway != null && _getway.ForgeReagentList != null)
				{
					Reagent _curritem = _getway.ForgeReagentList.Find(delegate(Reagent it){
						return it.ItemID == _itemCon.Data.ItemID;
					});
					if(_curritem != null)
					{
						_container.FragmentTotal = _curritem.Number;
						_sortHeroList.Add(_container);

						//获得后移除相应数据
						ItemSource _removeItem = _sortList.Find(delegate(ItemSource it) {
							return it.ItemID == _itemCon.ItemID;
						});
						
						if(_removeItem != null)
						{
							_sortList.Remove(_removeItem);
						}
					}
					else
					{
						Debug.LogError (_getway.ItemID + " reagent not exist");
					}
				}
			}
		}

		//按武将碎片source遍历，目的是将数量为0的武将带过去
		foreach(ItemSource _itemCon in _sortList)
		{
			// Unowned fragments go through the same recipe lookup, with FragmentCount fixed at 0.
			if(_itemCon.HeroID > 0)
			{
				HeroContainer _container = HeroUtils.convertToHeroContainer(_itemCon.HeroID, 0, 0);
				_container.FragmentCount = 0;

				List<ItemSource> _sourcelist = DrasaNia.Framework.SourceCache<ItemSource>.GetSourceList().ToList<ItemSource>();
				ItemSource _getway = _sourcelist.Find(delegate(ItemSource it) {
					return it.HeroID == _itemCon.HeroID && it.Type != ItemType.HeroFragment;
				});
				if(_getway != null && _getway.ForgeReagentList != null)
				{
					Reagent _curritem = _getway.ForgeReagentList.Find(delegate(Reagent it){
						return it.ItemID == _itemCon.ItemID;
					});
					if(_curritem != null)
					{
						_container.FragmentTotal = _curritem.Number;
						_sortHeroList.Add(_container);
					}
					else
					{
						Debug.LogError(_getway.ItemID + " reagent not exist");
					}
				}
			}
		}

		//整理界面显示角色
		List<HeroContainer> _normalheroList = new List<HeroContainer>();
		
		foreach(HeroContainer _item in _sortHeroList)
		{
			// Each entry is copied into a new container typed HERO_FRAGMENT, and heroes with a
			// DexIndex of 0 or less are dropped.
			HeroContainer _itemcon = new HeroContainer(_item.Hero);
			_itemcon.type = ContainerType.HERO_FRAGMENT;
			_itemcon.FragmentCount = _item.FragmentCount;
			_itemcon.FragmentTotal = _item.FragmentTotal;
			if(_item.Hero.Data.DexIndex > 0)
			{
				_normalheroList.Add(_itemcon);
			}
		}

		// FindAll keeps list order, so this FragmentCount sort carries through into each group
		// below.
		_normalheroList.Sort (new SortComparator<HeroContainer, int> (delegate (HeroContainer q) {
			return q.FragmentCount;
		}, true));

		// The groups are concatenated in this order: entries where getCanMergeHeroChips returns 1,
		// then owned Hero-type, owned other-type, unowned Hero-type and unowned other-type.
		// Entries for which it returns any other value appear in no group and are dropped.
		List<HeroContainer> _mergeList = _normalheroList.FindAll (delegate(HeroContainer h) {
			return ItemHelper.getCanMergeHeroChips(h)==1;
		}).ToList<HeroContainer> ();

		List<HeroContainer> _fromList = _normalheroList.FindAll (delegate(HeroContainer h) {
			return ItemHelper.getCanMergeHeroChips(h)==0 && h.Hero.Data.Type==HeroType.Hero && h.FragmentCount>0;
		}).ToList<HeroContainer> ();

		List<HeroContainer> _fromList1 = _normalheroList.FindAll (delegate(HeroContainer h) {
			return ItemHelper.getCanMergeHeroChips(h)==0 && h.Hero.Data.Type!=HeroType.Hero && h.FragmentCount>0;
		}).ToList<HeroContainer> ();
		
		List<HeroContainer> _normalList = _normalheroList.FindAll (delegate(HeroContainer h) {
			return ItemHelper.getCanMergeHeroChips(h)==0 && h.Hero.Data.Type==HeroType.Hero && h.FragmentCount<=0;
		}).ToList<HeroContainer> ();
		
		List<HeroContainer> _normalList1 = _normalheroList.FindAll (delegate(HeroContainer h) {
			return ItemHelper.getCanMergeHeroChips(h)==0 && h.Hero.Data.Type!=HeroType.Hero && h.FragmentCount<=0;
		}).ToList<HeroContainer> ();
		
		_normalheroList.Clear ();
		_normalheroList.AddRange (_mergeList);
		_normalheroList.AddRange (_fromList);
		_normalheroList.AddRange (_fromList1);
		_normalheroList.AddRange (_normalList);
		_normalheroList.AddRange (_normalList1);
		HeroSortedList = _normalheroList;


		// The transform function is set before setContent so rows can be built from the new
		// content.
		_heroList.setTransformFunction(transToGameobject);

		// The attribute tabs keep only HeroType.Hero entries of the matching PrimeType, and the
		// material tab keeps only entries of other types. Any other tab index shows the full
		// grouped list.
		if (currentTabIndex == TAB_LI)
		{
			HeroSortedList = HeroSortedList.FindAll (delegate(HeroContainer h) {
				return h.Hero.Mob.PrimeType == PrimeType.Strength && h.Hero.Data.Type == HeroType.Hero;
			}).ToList<HeroContainer> ();
		}
		else if (currentTabIndex == TAB_MING)
		{
			HeroSortedList = HeroSortedList.FindAll (delegate(HeroContainer h) {
				return h.Hero.Mob.PrimeType == PrimeType.Agility && h.Hero.Data.Type == HeroType.Hero;
			}).ToList<HeroContainer> ();
		}
		else if (currentTabIndex == TAB_ZHI)
		{
			HeroSortedList = HeroSortedList.FindAll (delegate(HeroContainer h) {
				return h.Hero.Mob.PrimeType == PrimeType.Intelligence && h.Hero.Data.Type == HeroType.Hero;
			}).ToList<HeroContainer> ();
		}
		else if (currentTabIndex == TAB_MAT)
		{
			HeroSortedList = HeroSortedList.FindAll (delegate(HeroContainer h) {
				return h.Hero.Data.Type != HeroType.Hero;
			}).ToList<HeroContainer> ();
		}

		heroList = _heroList;
		heroList.setContent<HeroContainer> (HeroSortedList);
		// Restores the previous scroll position after the content is replaced.
		if (lastPos != null)
		{
			heroList.SetPosition (lastPos);
		}
	}

    /// <summary>
    /// Rows come only from pooled objects in caches[0], and cacheIdx is always 0. The method
    /// returns null when the pool is empty or obj is not a HeroContainer.
    /// </summary>
    protected override GameObject transToGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        cacheIdx = 0;
        if (obj is HeroContainer)
        {
            cacheIdx = 0;
            Queue<GameObject> cache = caches[0];
            if (cache.Count > 0)
            {
                GameObject cachedHeroHead = cache.Dequeue();
                HeroContainer heroChips = (HeroContainer)obj;
                cachedHeroHead.GetComponent<HeroHeadComponent>().setClickListener(onFragmentClick);
                // Listeners are reset on every reuse, so a pooled head never keeps the click or
                // long-press handler of its last row.
                cachedHeroHead.GetComponent<HeroHeadComponent>().setLongPressListener(null);
                cachedHeroHead.GetComponent<HeroHeadComponent>().setFragment(heroChips);

                //新手
                GuideLocator locators = cachedHeroHead.GetComponent<GuideLocator>();
                if (locators == null)
                {
                    locators = cachedHeroHead.AddComponent<GuideLocator>();
                }
                // Guide locations are cleared before "canMerge" may be added, so a stale marker
                // from a previous row cannot remain.
                locators.guideLocations.Clear();
                //进度
                if (heroChips.FragmentCount >= heroChips.FragmentTotal)
                {
                    // The level label is overwritten only in the mergeable case, for example 30
                    // held against a total of 30.
                    cachedHeroHead.GetComponent<HeroHeadComponent>().levelInfo.GetComponent<UILabel>().text = TxtConstants.TXT_CHIPSCANMERGE;
                    locators.guideLocations.Add("canMerge");
                }

                if (heroChips.FragmentCount <= 0)
                {
                    cachedHeroHead.GetComponent<HeroHeadComponent>().setGrey(true);
                }
                else
                {
                    cachedHeroHead.GetComponent<HeroHeadComponent>().setGrey(false);
                }

                // listHeroBtn keeps each row object once, even when a pooled object is returned
                // many times.
                if (!listHeroBtn.Contains(cachedHeroHead))
                {
                    listHeroBtn.Add(cachedHeroHead);
                }

                return cachedHeroHead;
            }
        }
        return null;
    }

    /// <summary>
    /// 武将碎片 武将头像点击到碎片详情
    /// </summary>
    /// <param name="arg"></param>
    protected void onFragmentClick(object arg)
    {
        HeroContainer heroChipsCon = (HeroContainer)arg;
        // The FragmentTotal > 0 check stops an entry with no recipe count from looking mergeable,
        // because 0 >= 0 would pass on its own.
        if (heroChipsCon.FragmentCount >= heroChipsCon.FragmentTotal && heroChipsCon.FragmentTotal > 0)
        {
            List<object> args = new List<object>(new object[]{ heroChipsCon,windowBG, null, false, HeroListMode.FRAGMENTS});
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroFragmentMerge", args);
        }
        else
        {
            onViewSource(heroChipsCon);
        }
    }

    /// <summary>
    /// 查看如何获得武将
    /// </summary>
    /// <param name="arg"></param>
    private void onViewSource(object arg)
    {
        if (arg != null)
        {
            this.heroChipsCon = (HeroContainer)arg;
            // The hero and its source list are kept in fields for the popup callback onListSet,
            // which runs later.
            fromList = HeroHelper.GetHeroFragementFromStringList(heroChipsCon.Hero.HeroID);
            List<object> args = new List<object>(new object[]{ new OnEvent(onListSet), new OnEvent(onListClose), fromList, heroChipsCon, false });
            MainUIManager.getInstence().createPopWindows("prefabs/menuControl/PopMainHeroFromListControl", args, false, false);
            
        }
    }

    /// <summary>
    /// 点击查看如何获得武将
    /// </summary>
    /// <param name="arg"></param>
    private void onListSet(object arg)
    {
        if (arg == null) return;
        // The popup passes the chosen row as a string; a non-numeric value makes int.Parse throw,
        // and an index past the end of fromList throws as well.
        int index = int.Parse((string)arg);
        if (heroChipsCon != null)
        {
            HeroHelper.GotoCampaignByCampaignSource(fromList[index], windowBG);
        }
    }

    //查看如何获得武将  关闭
    private void onListClose(object arg)
    {

    }
}
