/*
 * Shows a hero promotion popup that compares a hero's rank, rank image, power and head icon before
 * and after promotion. open takes the current and promoted HeroContainers and loads the menu
 * prefab and a hero-head prefab together. onInstantiated registers close and fills the rank and
 * power fields right away. The head icons need the second prefab, so Update waits until both
 * prefabs are loaded and builds them once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using model.hero;
using utils;

public class PopHeroPromotionManager : PopManager
{
	protected const string UI_PREFAB = "PopHeroPromotionMenu";
	
	protected GameObject window;

	protected const string HEROITEM_PREFAB = "heroHeadPrefab";
	protected GameObject[] heroItems;
	protected HeroHeadPrefab heroList;

	protected bool needRefresh = false;
	protected bool MenuLoaded = false;
	protected bool HeadLoaded = false;

	protected PopHeroPromotionMenu menu;
	private float lastTime = 0f;
	private HeroContainer hero;
	private HeroContainer toHero;

	override public void destory(System.Object arg)
	{
		if (heroList != null)
		{
			heroList.close();
		}
		if (menu != null)
		{
			menu.close();
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Expects a List whose entries 0 and 1 are the current and promoted heroes; initData and
	/// initHead read both without checks.
	/// </summary>
	override public void open(System.Object arg)
	{
		if (arg != null)
		{
			List<System.Object> list = (List<System.Object>)arg;
			if (list[0] != null)
			{
				hero = (HeroContainer)list[0];
			}
			if (list[1] != null)
			{
				toHero = (HeroContainer)list[1];
			}
		}
		
		ui.UIManager.getInstance().openUI(new string[]{
			UI_PREFAB,
			HEROITEM_PREFAB
		}, onOpenCompleted, new ui.OnInstantiateOver[]{
			onInstantiated,
			onHeroItemInstantiated
		}, anchor, true);
	}

	void onOpenCompleted(GameObject go){
	}
	
	/// <summary>
	/// Polls until both instantiation callbacks have run; clearing needRefresh first keeps the
	/// icons from being built twice.
	/// </summary>
	void Update()
	{
		if (needRefresh && MenuLoaded && HeadLoaded)
		{
			needRefresh = false;
			initHead();
		}
	}
	
	void onInstantiated(GameObject window)
	{
		this.window = window; 
		if (null != this.window)
		{
			menu = this.window.GetComponent<PopHeroPromotionMenu>();
			menu.registerCloseClick(close);
			MenuLoaded = true;
			needRefresh = true;
			initData();
		}
	}

	private void onHeroItemInstantiated(GameObject heroItem)
	{
		if (heroItem != null)
		{
			heroList = heroItem.GetComponent<HeroHeadPrefab>();
			heroItems = heroList.atlasPrefab;
			HeadLoaded = true;
		}
	}

	/// <summary>
	/// Rank text is looked up by key, so rank 3 reads "RANK_3" from LanguageCache. Power is
	/// calculated fresh for each hero rather than read from the containers.
	/// </summary>
	private void initData()
	{
		if (null != menu)
		{
            menu.setRank(LanguageCache.Get("RANK_" + hero.Hero.Rank));
            menu.setRankTo(LanguageCache.Get("RANK_" + toHero.Hero.Rank));
            menu.setRankImg(hero.Hero.Rank);
            menu.setRankToImg(toHero.Hero.Rank);
            int power = CYMEZO.Game.Calculation.Instance().CalculateHeroPower(hero.Hero);
            int powerTo = CYMEZO.Game.Calculation.Instance().CalculateHeroPower(toHero.Hero);
            menu.setPower(power + string.Empty);
            menu.setPowerTo(powerTo + string.Empty);
		}
	}

	/// <summary>
	/// Two copies of the first atlas prefab are made, each built from only the hero ID with zero or
	/// null for the other container fields. Their colliders are disabled so the icons cannot be
	/// clicked.
	/// </summary>
	private void initHead()
	{
		if (null != menu)
		{
			int heroId = hero.Hero.HeroID;
			GameObject heroItem1 = UnityEngine.Object.Instantiate(heroItems[0]) as GameObject;
            if (heroItem1 != null)
            {
                HeroHeadComponent headComp = heroItem1.GetComponent<HeroHeadComponent>();
                model.hero.HeroContainer heroContain = HeroUtils.convertToHeroContainer(heroId, 0, 0, null, 0);
                headComp.setHeadWithArgs(heroContain, null);
                heroItem1.collider.enabled = false;
            }
            heroId = toHero.Hero.HeroID;
            GameObject heroItem2 = UnityEngine.Object.Instantiate(heroItems[0]) as GameObject;
            if (heroItem2 != null)
            {
                HeroHeadComponent headComp = heroItem2.GetComponent<HeroHeadComponent>();
                model.hero.HeroContainer heroContain = HeroUtils.convertToHeroContainer(heroId, 0, 0, null, 0);
                headComp.setHeadWithArgs(heroContain, null);
                heroItem2.collider.enabled = false;
            }
            menu.setIcon(heroItem1, heroItem2);
		}
	}
	
}
