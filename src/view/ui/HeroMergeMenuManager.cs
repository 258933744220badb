/*
 * Drives the hero merge screen, where the player picks a target hero and a list of material
 * heroes, sees the previewed stat gains and money cost, and sends a feed request to the server.
 * open loads up to three prefabs asynchronously, and each load callback sets a flag. Update
 * rebuilds the material row and preview only when needRefrsh is set and the menu, background and
 * head flags are all true. The selection callbacks from pushed list windows and the auto-select
 * button only change heroContainer or matList and set needRefrsh. After the server reply reaches
 * updateList, Update calls onLevelUpAnim every frame, raising a cloned hero's exp toward the new
 * total while counting cost and exp down, until it catches up or the player skips.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using ui;
using COTK;
using model;
using model.hero;
using utils;
using CYMEZO.Game;
using CYMEZO.UIData;

namespace view.ui
{
    public class HeroMergeMenuManager : NUIManager
    {
        protected const string UI_PREFAB = "UIHeroMergePanel";
        protected const string BG_PREFAB = "UIFullBG";
        protected const string HEROITEM_PREFAB = "heroHeadPrefab";
        protected const int UI_LAYER = 10;
		/// <summary>
		/// Component of the loaded head prefab; its atlasPrefab array supplies the templates that
		/// initMat clones for material icons.
		/// </summary>
		protected HeroHeadPrefab heroList;
        /// <summary>
        /// The merge panel view that receives every display setter; hide sets it back to null until
        /// the panel reloads.
        /// </summary>
        protected UIHeroMergeMenu awe;
        protected GameObject window;
        protected GameObject windowBG;
        /// <summary>
        /// Set by the three instantiate callbacks; Update waits for all three before refreshing,
        /// and hide clears only MenuLoaded so a reopen waits for the panel again.
        /// </summary>
        protected bool MenuLoaded = false;
        protected bool BGLoaded = false;
        protected bool HeadLoaded = false;
        /// <summary>
        /// Hero being fed; updateList replaces it with the hero returned by the server.
        /// </summary>
        protected HeroContainer heroContainer;
        protected GameObject[] heroItems;
        /// <summary>
        /// Material heroes in slot order, so the index onMatClick receives addresses this list
        /// directly.
        /// </summary>
        protected List<HeroContainer> matList = new List<HeroContainer>();
        protected GameObject playerHead;
        protected bool needRefrsh = false;
        /// <summary>
        /// Root of the 3D hero model, created in initData when null, parked far off-screen by hide
        /// and moved back by reopen.
        /// </summary>
        protected GameObject heroPos;
		protected bool isAnimOn = false;
		protected static readonly Vector3 HERO_TARGET_POS = new Vector3(-0.54f, -0.63f, 1f);
		/// <summary>
		/// Copy of srcHero whose level and exp onLevelUpAnim advances frame by frame.
		/// </summary>
		protected HeroContainer targetHero;
		/// <summary>
		/// Clone of the target hero taken in doMerge just before the request, used as the pre-merge
		/// baseline.
		/// </summary>
		protected HeroContainer srcHero;
		/// <summary>
		/// Per-frame exp and cost decrements for the animation; updateList recomputes both.
		/// </summary>
		protected int expStep = 10;
		protected int costStep = 10;
		protected AudioSource expLevelSound = null;
		protected AudioSource expLevelUpSound = null;
		protected GameObject efx = null;
		protected GameObject ExpEfx = null;
		/// <summary>
		/// Filled by updateMatInfo as the preview totals, then counted down on screen during the
		/// animation.
		/// </summary>
		protected int totalCost = 0;
		protected int totalExp = 0;
		/// <summary>
		/// False from model creation in initData until onLoadHeroFinish runs; close is ignored in
		/// that window.
		/// </summary>
		private bool initHeroDone = false;
		private GameObject successEfx;

        private void Update()
        {
            // The refresh runs here instead of in the callbacks, so it happens once after all
            // prefabs exist, whatever order they finish loading in.
            if (needRefrsh && MenuLoaded && BGLoaded && HeadLoaded)
            {
                needRefrsh = false;
                // Icons are rebuilt first, then the cost, exp and stat-gain preview.
                initMat();
                updateMatInfo();
            }
            if(isAnimOn)
            {
                onLevelUpAnim();
            }
        }

		private void onOpenCompleted(GameObject go)
		{
		}
		
		/// <summary>
		/// Load callback for the panel prefab: keeps the view, fills the hero's stats, wires every
		/// button handler and marks the menu as loaded.
		/// </summary>
		protected virtual void onInstantiated(GameObject window) 
		{
			this.window = window;
			if (this.window != null)
			{
				awe = 	this.window.GetComponent<UIHeroMergeMenu>();
				initData();
				// With no materials, initPlus takes its null branch and blanks every gain field;
				// the second argument is not read there.
				if(matList == null || matList.Count == 0)
				{
					initPlus(null, heroContainer);
				}
				awe.registHeroClick(onHeroClick);
				awe.registMatClick(onMatClick);
				awe.registConfirmClick(onConfirmClick);
				awe.registBackClick(close);
				awe.registSelectClick(onAutoSelectClick);
				awe.registSkipClick(onSkipClick);
				awe.showAuto(true);

				// Shows the merge section and hides the skill section of the shared panel.
				NGUItools.ShowGameObject(awe.rootMergeRef, true);
				NGUItools.ShowGameObject(awe.rootSkillRef, false);

				MenuLoaded = true;
                needRefrsh = true;
			}
		}
		
		/// <summary>
		/// Called by the loader or directly when a background is handed in; pauses the main camera
		/// and hides the main menu bars, which destory restores.
		/// </summary>
		protected void onBgInstantiated(GameObject windowBG)
		{
			this.windowBG = windowBG;
			if (this.windowBG != null)
			{
				UIFullBGMenu awe = 	this.windowBG.GetComponent<UIFullBGMenu>();
				BGLoaded = true;
				GameManager.getInstance().pauseMainCamera();
				UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
				UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);

                
            }
		}
		
		/// <summary>
		/// Templates from the head prefab; initMat clones heroItems[0] for every material.
		/// </summary>
		protected void onHeroItemInstantiated(GameObject heroItem)
		{
			if (heroItem != null)
			{
                heroList = heroItem.GetComponent<HeroHeadPrefab>();
				heroItems = heroList.atlasPrefab;
                HeadLoaded = true;
            }
		}


		public override void close(object arg)
		{
			// While a model exists but has not finished loading, close does nothing; otherwise it
			// defers to the base class.
			if(!initHeroDone && heroPos != null)
			{
				return;
			}
			base.close(arg);
		}

		public override void open(object arg)
		{
            // Bound before any request; doMerge binds again for each request and updateList
            // unbinds.
            ClientNotifier.Instance().Bind<HeroMergeMenuManager>(this);
			GameObject windowBG = null;
			if(arg != null)
			{
				// arg is a List<object> with the hero at index 0 and an existing background at
				// index 1; either entry may be null, but the list needs at least two items or the
				// indexing throws.
				List<object> argList = (List<object>)arg;
				if(argList[0] != null)
				{
					heroContainer = (HeroContainer)argList[0];
				}
				if(argList[1] != null)
				{
					windowBG = (GameObject)argList[1];
				}
			}
			this.windowBG = windowBG;
			if(this.windowBG == null)
			{
				// Without a supplied background, all three prefabs are loaded; the callback array
				// lists the callbacks in the same order as the prefab names.
				UIManager.getInstance().openUI(new string[] {UI_PREFAB,BG_PREFAB,HEROITEM_PREFAB}, 
				                               onOpenCompleted,
				                               new OnInstantiateOver[] {onInstantiated,onBgInstantiated,onHeroItemInstantiated}, anchor, true);
			}
			else
			{
				// Marks the background as borrowed, so destory leaves it open.
				isHasBG = true;
				onBgInstantiated(this.windowBG);
				UIManager.getInstance().openUI(new string[] {UI_PREFAB,HEROITEM_PREFAB}, 
				                               onOpenCompleted,
				                               new OnInstantiateOver[] {onInstantiated,onHeroItemInstantiated}, anchor, true);
			}
		}
		
		public override void reopen(object arg)
		{
			// The panel and head prefabs are reloaded only when a background is kept; the hero
			// model is then moved back from where hide parked it.
			if(this.windowBG != null)
			{
				onBgInstantiated(this.windowBG);
				UIManager.getInstance().openUI(new string[] {UI_PREFAB,HEROITEM_PREFAB}, 
				                               onOpenCompleted,
				                               new OnInstantiateOver[] {onInstantiated,onHeroItemInstantiated}, anchor, true);
			}
			if(heroPos != null)
			{
				heroPos.transform.localPosition = HERO_TARGET_POS;
			}
		}
		
		public override void destory(object arg)
		{
			// Full teardown: stops the animation, destroys the effects and the hero model, unbinds
			// notifications, closes the views, restores the camera and main-menu bars, and finally
			// destroys this manager.
			isAnimOn = false;
			if(awe != null)
			{
				awe.showSkip(false);
			}
			if(successEfx != null)
			{
				GameObject.Destroy(successEfx);
			}
			if(this.efx != null)
			{
				GameObject.Destroy(this.efx);
			}
			if(ExpEfx != null)
			{
				GameObject.Destroy(ExpEfx);
			}
            ClientNotifier.Instance().Unbind<HeroMergeMenuManager>(this);
            if (heroList != null)
            {
                heroList.close();
            }
			if (heroPos != null)
			{
				GameObject.Destroy(heroPos);
			}
            if (awe != null)
            {
                // An empty list clears the panel's material icons before it closes.
                awe.updateGroup(new List<GameObject>());
                awe.close();
            }
			// Only a background this manager loaded itself is closed here.
			if(!isHasBG && windowBG != null)
			{
				UIFullBGMenu awe = windowBG.GetComponent<UIFullBGMenu>();
				awe.close();
			}
			GameManager.getInstance().restoreMainCamera();
			UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
			UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
			GameObject.Destroy(gameObject);
		}
		
		public override void hide(object arg)
		{
			// Unlike destory, this keeps heroPos and the background: the model is moved to y =
			// 3000 so reopen can bring it back without rebuilding it.
			isAnimOn = false;
			awe.showSkip(false);
			if(successEfx != null)
			{
				GameObject.Destroy(successEfx);
			}
			if (awe != null)
			{
				awe.close();
				awe = null;
				MenuLoaded = false;
			}
            if (heroList != null)
            {
                heroList.close();
			}
			if(this.efx != null)
			{
				GameObject.Destroy(this.efx);
			}
			if(ExpEfx != null)
			{
				GameObject.Destroy(ExpEfx);
			}
			if(heroPos != null)
			{
				heroPos.transform.localPosition = new Vector3(0f,3000f, 0f);
			}
		}

        protected virtual void onAutoSelectClick(object arg)
        {           
			if(heroContainer == null)
			{
				return;
			}
			// Replaces the whole selection with HeroHelper's automatic pick for the current hero;
			// the screen updates on the next Update.
			matList.Clear();
			matList = HeroHelper.GetAutoHeroFeedList(heroContainer.Hero);
			needRefrsh = true;
        }
		
		protected virtual void onConfirmClick(object arg)
		{
            // Checks in order: a hero is selected, at least one material is chosen, money covers
            // the cost, and the hero is below max level. Only then does it warn about valuable
            // materials or merge directly.
            if (heroContainer != null)
            {
                if (matList.Count > 0)
                {
                    bool bFirst = true;
                    string UniqueIDs = string.Empty;
                    // Joins the material UniqueIDs with ';', for example three materials give
                    // "a;b;c".
                    foreach (HeroContainer matHero in matList)
                    {
                        if (bFirst)
                        {
							UniqueIDs = string.Empty + matHero.Hero.UniqueID;
							bFirst = false;
						}
                        else
                        {
							UniqueIDs = UniqueIDs + ";" + matHero.Hero.UniqueID;
                        }
                    }
					object[] hobj = {UniqueIDs, heroContainer.Hero.UniqueID};
					var fHero = matList.Select(h => h.Hero).ToList();
					int cost = Calculation.Instance().GetHeroMergeCost(heroContainer.Hero, fHero);
					// When money is short, nothing more happens in this method.
					if(UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(cost, GameValueType.Money, true))
					{
						// A hero already at max level gets only an information dialog with no
						// callback, so no request is sent.
						if(heroContainer.Hero.Level >= Calculation.Instance().GetHeroMaxLevel(heroContainer.Hero.HeroID, heroContainer.Hero.HeroID, heroContainer.Hero.PowerLevel))
						{
							MessageBoxManager.getInstance().Choose(TxtConstants.TXT_TRUEEAT, TxtConstants.TXT_HEROLVMAXEAT,
							                                       TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1,null,null);
						}
						else if(fHero.Find(h => h.Data.StarLevel >= 3 && (h.Data.Type == HeroType.NormalHero || Calculation.Instance().GerHeroMergeExp(h) < 10000)) != null)
						{
							// Reached when any material has 3 stars or more and is a NormalHero or
							// worth under 10000 merge exp; doMerge and hobj are handed to the
							// dialog instead of merging at once.
							MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_WANING_USERAREHERO,
							                                       TxtConstants.TXT_CONFIRM, string.Empty, doMerge, null, hobj, 0,null,null);
						}
						else
						{
							doMerge(hobj);
						}
					}
                }
                else
                {
					MessageBoxManager.getInstance().Choose(TxtConstants.TXT_TRUEEAT, TxtConstants.TXT_PLEASECHOOSEMERGEMAT,
					                                       TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1,null,null);
                }
            }
            else
            {
				MessageBoxManager.getInstance().Choose(TxtConstants.TXT_TRUEEAT, TxtConstants.TXT_PLEASECHOOSEMERGEHERO,
				                                       TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1,null,null);
            }
        }
		private void doMerge(object[] hobj)
		{
			// The pre-merge clone lets updateList measure the gained exp and lets initPlus show
			// gains against the old stats; hobj holds the joined material IDs and the target Guid.
			Hero hero = HeroHelper.GetHeroClone(heroContainer.Hero);
			srcHero = new HeroContainer(hero);
			string UniqueIDs = (string)hobj[0];
			Guid heroID = (Guid)hobj[1];
			// Re-binds so this request's HeroMerge reply reaches updateList, which unbinds again.
			ClientNotifier.Instance().Bind<HeroMergeMenuManager>(this);
			// Ended by StopConnecting in updateList.
			WaitingManager.getInstance().StartConnecting();
			COTK.Controllers.DataSender.FeedHero(UniqueIDs,heroID);
		}

        protected void onHeroClick(object arg)
        {
			// The hero list window gets the current hero, onHeroSelectClick as its result
			// callback, and the background.
			object[] obj = {heroContainer,new OnEvent(onHeroSelectClick),windowBG};
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroMergeListControl", obj);
        }

        protected virtual void onMatClick(object arg)
        {
            if(heroContainer == null)
            {
                return;
            }
            if (arg == null)
            {
                return;
            }
            // arg is the slot index as a string. With 3 materials, slot "1" removes the second and
            // later entries shift down, while slot "3" or higher opens the material picker.
            int index = int.Parse((string)arg);
            if (index < matList.Count)
            {
                matList.RemoveAt(index);
                needRefrsh = true;
            }
            else
            {
				object[] obj = {heroContainer,matList,new OnEvent(onMatSelectClick),windowBG};
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroMatListControl", obj);
            }
        }

        private void onHeroSelectClick(object arg)
        {
            if (arg != null)
            {
                HeroContainer tar = (HeroContainer)arg;
                // Picking the same hero changes nothing; a different one destroys the old model
                // and clears the materials, and the null heroPos makes initData build a model for
                // the new hero.
                if (heroContainer != tar)
                {
					GameObject.Destroy(heroPos);
					heroPos = null;

                    heroContainer = (HeroContainer)arg;
                    matList.Clear();
                    initData();
                    needRefrsh = true;
                }
            }
        }

        protected virtual void onMatSelectClick(object arg)
        {
            if (arg != null)
            {
                // The picker returns the whole material list, which replaces matList.
                matList = (List<HeroContainer>)arg;
                needRefrsh = true;
            }
        }
        
        /// <summary>
        /// Builds a preview hero from the current hero's ID and exp, copies rank, equipment and
        /// power level, then adds the material exp and recomputes the level. For example, exp 900
        /// plus 300 from materials gives a preview with exp 1200 at the level getHeroLevel returns
        /// for 1200.
        /// </summary>
        protected virtual void updateMatInfo()
        {
            if (matList != null && matList.Count > 0
                && awe != null)
            {
				var fHero = matList.Select(h => h.Hero).ToList();
				int cost = Calculation.Instance().GetHeroMergeCost(heroContainer.Hero, fHero);
				int exp = Calculation.Instance().GetHeroMergeExp(fHero);

				HeroContainer extraHero = HeroUtils.convertToHeroContainer(heroContainer.Hero.Data.HeroID, heroContainer.Hero.Exp, 0, null, 0);
				extraHero.Hero.Rank = heroContainer.Hero.Rank;
				// ToList gives the preview its own list object instead of sharing the original's.
				extraHero.Hero.EquipList = heroContainer.Hero.EquipList.ToList();
				int newLevel = HeroUtils.getHeroLevel( heroContainer.Hero.Exp + exp, heroContainer);
				extraHero.Hero.Level = newLevel;
				extraHero.Hero.Exp += exp;
				extraHero.Hero.PowerLevel = heroContainer.Hero.PowerLevel;

                initPlus(heroContainer, extraHero);
                awe.setTotalCost(cost);
				awe.setGainExp(exp + string.Empty);
				// These totals become the starting counters that updateList and onLevelUpAnim
				// count down.
				totalCost = cost;
				totalExp = exp;
            }
            else
            {
                // With no materials, every gain field and both totals are cleared.
                initPlus(null, null);
                awe.setTotalCost(0);
                awe.setGainExp(0 + string.Empty);
            }
            
        }

        protected virtual void initMat()
        {
            if (matList != null && awe != null)
            {
                List<GameObject> showList = new List<GameObject>();
                foreach (HeroContainer hero in matList)
                {
                    int heroId = hero.Hero.Data.HeroID;

                    int index = 0;

                    // Every material uses template 0; the collider is turned off on each icon.
                    GameObject node = GameObject.Instantiate(heroItems[index]) as GameObject;
                    if (node != null)
                    {
                        node.collider.enabled = false;
                        HeroHeadComponent heroItem = node.GetComponent<HeroHeadComponent>();
                        heroItem.setHero(hero);
                        showList.Add(node);
                    }
                }
                awe.updateGroup(showList);
            }
        }
		
		protected virtual void setLvPlus(int lvPlus)
		{
			if(lvPlus > 0)
			{
				awe.setHeroLvPlus( "+" + lvPlus);
			}
			else
			{
				awe.setHeroLvPlus( string.Empty);
			}
		}

        /// <summary>
        /// Each gain is new minus old and is shown as "+n" only when positive, so zero or negative
        /// gains show blank. Example: max HP 1200 before and 1350 after shows "+150".
        /// </summary>
        protected void initPlus(HeroContainer oldHero, HeroContainer newHero)
        {
            if(oldHero == null)
			{
				awe.setHeroLvPlus( string.Empty);
				awe.setHeroLifePlus( string.Empty);
				awe.setHeroAtkPlus( string.Empty);
				awe.setSpellAtkPlus( string.Empty);
				awe.setHeroExpPlus( string.Empty);
				awe.setHeroPowerPlus( string.Empty);
			}
			else
			{
				int lvPlus = newHero.Hero.Level - oldHero.Hero.Level;
				// Level goes through overridable setLvPlus; the other fields are set inline.
				setLvPlus(lvPlus);
				
	            int lifePlus = CYMEZO.Game.HeroHelper.GetAttributeValue(newHero.Hero, AttributeType.MaxHitPoint) - CYMEZO.Game.HeroHelper.GetAttributeValue(oldHero.Hero, AttributeType.MaxHitPoint);
	            if (lifePlus > 0)
	            {
	                awe.setHeroLifePlus("+" + lifePlus);
	            }
	            else
	            {
	                awe.setHeroLifePlus(string.Empty);
	            }
				
				int atkPlus = CYMEZO.Game.HeroHelper.GetAttributeValue(newHero.Hero, AttributeType.PhysicalAttack) - CYMEZO.Game.HeroHelper.GetAttributeValue(oldHero.Hero, AttributeType.PhysicalAttack);
				if (atkPlus > 0)
				{
					awe.setHeroAtkPlus("+" + atkPlus);
				}
				else
				{
					awe.setHeroAtkPlus(string.Empty);
				}
				
				int spellAtkPlus = CYMEZO.Game.HeroHelper.GetAttributeValue(newHero.Hero, AttributeType.SpellAttack) - CYMEZO.Game.HeroHelper.GetAttributeValue(oldHero.Hero, AttributeType.SpellAttack);
				if (spellAtkPlus > 0)
				{
					awe.setSpellAtkPlus("+" + spellAtkPlus);
	            }
	            else
				{
					awe.setSpellAtkPlus(string.Empty);
				}
				
	            int newPower = Calculation.Instance().CalculateHeroPower(newHero.Hero);
	            int oldPower = Calculation.Instance().CalculateHeroPower(oldHero.Hero);
				int powerPlus = newPower - oldPower;
				if (powerPlus > 0)
				{
					awe.setHeroPowerPlus("+" + powerPlus);
				}
				else
				{
					awe.setHeroPowerPlus(string.Empty);
				}
				
                int expPlus = newHero.Hero.Exp - oldHero.Hero.Exp;
				if(expPlus > 0)
				{
					awe.setHeroExpPlus("+" + expPlus);
				}
				else
				{
					awe.setHeroExpPlus(string.Empty);
				}
			}
        }

        /// <summary>
        /// Writes the current hero's stats to the panel, or blanks them all when no hero is
        /// selected, and creates the 3D model when heroPos is null.
        /// </summary>
        protected virtual void initData()
        {
            if(awe != null)
            {
                if(heroContainer != null)
                {
	                Hero hero = heroContainer.Hero;
	               
	                awe.setHeroName(hero.Data.Name);
                    
                    if (hero.PowerLevel > 0)
                    {
                        // The last flag is true only when PowerLevel is above 0.
                        awe.setHeroLv(hero.Level, Calculation.Instance().GetHeroMaxLevel(hero.HeroID, hero.HeroID, hero.PowerLevel), true);
					} else
					{
                        awe.setHeroLv(hero.Level, Calculation.Instance().GetHeroMaxLevel(hero.HeroID, hero.HeroID, hero.PowerLevel), false);
					}

	                int atkVal = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.PhysicalAttack);
	                awe.setHeroAtk(atkVal);

	                int lifeVal = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.MaxHitPoint); 
	                awe.setHeroLife(lifeVal);

	                awe.setSpellAtk(CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.SpellAttack) + string.Empty);
	                // PrimeType is shifted down by one before it is passed as the property index.
	                awe.setHeroProp((int)hero.Mob.PrimeType - 1);
                    awe.setRankImg(hero.Rank);
	                int heroPower = Calculation.Instance().CalculateHeroPower(heroContainer.Hero);
                    awe.setHeroPower(heroPower);

                    awe.setTotalCost(0);
                    awe.setGainExp( 0 + string.Empty);
                    // At max level the exp bar shows 0/0 with the full flag; otherwise shopHeroExp
                    // shows progress within the current level.
                    if (hero.Level >= Calculation.Instance().GetHeroMaxLevel(hero.HeroID, hero.HeroID, hero.PowerLevel))
                    {
                        awe.setHeroExp(0, 0, true);
                    }
                    else
                    {
						shopHeroExp(hero, hero.Exp);
                    }
                    if (heroPos == null)
                    {
                        heroPos = new GameObject();
                        heroPos.layer =  UI_LAYER;
                        UIPanel panel = heroPos.AddComponent<UIPanel>();
                        panel.depth = 5;

						// 上一个UIRoot为Main UI，所以这个UIRoot用来显示英雄，为不被遮挡掉，depth要提高
						heroPos.transform.localPosition = HERO_TARGET_POS;
						
                        // Model loading is asynchronous: createHero returns now, and
                        // onLoadHeroFinish runs later and sets initHeroDone.
                        NMainUnitFactory fac = new NMainUnitFactory();
						Transform unit = fac.createHero(heroContainer, heroPos.transform, UI_LAYER, 2.3f, true, 0, true, onLoadHeroFinish, BattleUnitState.IDLE, false, 5f,10f, false, false, 3000);
						UIHeroDetail detail = unit.GetComponentInChildren<UIHeroDetail>();
						// The model's detail overlay is scaled to 80%, repositioned, and its level
						// label and frame clicks are turned off.
						detail.uiRoot.transform.localScale = new Vector3(detail.uiRoot.transform.localScale.x * 0.8f, detail.uiRoot.transform.localScale.y * 0.8f, detail.uiRoot.transform.localScale.z * 0.8f);
						detail.uiRoot.transform.localPosition = new Vector3(0.03f, 0.57f, 0f);
						detail.level.gameObject.SetActive(false);
						detail.AllowFrameClick(false);
                        WaitingManager.getInstance().UIWaiting(false);
                        initHeroDone = false;
                    }
                }
                else
                {
                    awe.setHeroName(string.Empty);
                    awe.setHeroProp(0);
                    awe.setHeroLv(0,0, false);
                    awe.setHeroLvPlus(string.Empty);
                    awe.setHeroLife(0);
                    awe.setHeroLifePlus(string.Empty);
                    awe.setHeroAtk(0);
                    awe.setHeroAtkPlus(string.Empty);
                    awe.setSpellAtk(string.Empty);
                    awe.setSpellAtkPlus(string.Empty);
                    awe.setHeroExp(0, 0, true);
                    awe.setHeroExpPlus(string.Empty);
                    awe.setHeroPower(0);
                    awe.setHeroPowerPlus(string.Empty);
                    awe.setTotalCost(0);
                }
            }
        }

        private void onLoadHeroFinish(GameObject obj)
		{
			initHeroDone = true;
			if(obj != null)
			{
                // Moves the loaded model's parent under heroPos, centered at unit scale and turned
                // 165 degrees about the Y axis.
                obj.transform.parent.parent = heroPos.transform;
				obj.transform.parent.localPosition = Vector3.zero;
				obj.transform.parent.localRotation = Quaternion.AngleAxis(165, new Vector3(0,1,0));
                obj.transform.parent.localScale = Vector3.one;
			}
		}
		
		protected void onSkipClick(object arg)
		{
			// Ends the animation at once and shows the server's final state from heroContainer,
			// with the gain fields blanked.
			if(isAnimOn)
			{
				isAnimOn = false;
				initData();
				initPlus(null, heroContainer);
				awe.showSkip(false);
				if(ExpEfx != null)
				{
					GameObject.Destroy(ExpEfx);
				}
			}
		}

		[Observer(NotifyType.HeroMerge)]
		public virtual void updateList(GameEvent evt)
		{
			// Handles the HeroMerge reply. args[0] is the updated hero; args[2], when present, is
			// a ratio that picks the success effect (2 or more, 1.5 or more, or anything lower).
			// The animation starts in onSuccessOver, which runs when that effect is destroyed, or
			// at once when there is no ratio.
			ClientNotifier.Instance().Unbind<HeroMergeMenuManager>(this);
			WaitingManager.getInstance().StopConnecting();
			object[] args = evt.getArgs();
			HeroContainer oldHero = heroContainer;
			HeroContainer newHero = new HeroContainer((Hero)args[0]);
			heroContainer = newHero;
			matList.Clear();
			initMat();

			// Splits the gained exp over about 50 frames with at least 1 per frame. Example: 1000
			// exp gained gives 20, and 30 gained gives 0, raised to 1.
			expStep = Mathf.Max((newHero.Hero.Exp - srcHero.Hero.Exp)/50, 1);
			// The animation works on a copy, so srcHero stays the baseline for initPlus.
			targetHero = new HeroContainer(HeroHelper.GetHeroClone(srcHero.Hero));

			totalExp = Mathf.Max(newHero.Hero.Exp - srcHero.Hero.Exp, 0);
			if(args.Length > 2)
			{
				double ratio = (double)args[2];
				if(ratio >= 2)
				{
					successEfx = GameObject.Instantiate(Resources.Load("FX/UI-juanzhou-wujiang3")) as GameObject;
				}
				else if(ratio >= 1.5)
				{
					successEfx = GameObject.Instantiate(Resources.Load("FX/UI-juanzhou-wujiang2")) as GameObject;
				}
				else
				{
					successEfx = GameObject.Instantiate(Resources.Load("FX/UI-juanzhou-wujiang1")) as GameObject;
				}
				successEfx.transform.parent = window.transform;
				successEfx.transform.localPosition = Vector3.zero;
				successEfx.transform.localScale = Vector3.one;
				successEfx.GetComponent<DelayedDestroyController>().SetOnDestory(onSuccessOver);
				WaitingManager.getInstance().UIWaiting(false);
			}
			else
			{
				onSuccessOver();
			}
			// Scales the cost countdown to end about when exp does. Example: totalCost 5000,
			// totalExp 1000 and expStep 20 give costStep 100.
			costStep = (int)(expStep * ((float)totalCost / (float)totalExp));

		}
		
		private void onSuccessOver()
		{
			// Starts the per-frame animation in Update and shows the skip button.
			isAnimOn = true;
            awe.showSkip(true);
			if(successEfx != null)
			{
				GameObject.Destroy(successEfx);
			}
			WaitingManager.getInstance().StopUIWaiting();
		}

		private void onLevelUpAnim()
		{
			// Takes no step while the level-up effect object exists.
			if(efx != null)
			{
				return;
			}
			if(ExpEfx != null)
			{
				GameObject.Destroy(ExpEfx);
			}
			// Exp required for the next level. A clone at or above it levels up, plays the sound,
			// shows gains against srcHero and places the level-up and exp-bar effects; otherwise
			// it gains expStep and the totals count down.
			int expCost = Calculation.Instance().GetLevelExp(targetHero.Hero.Level + 1, ExpType.Curve, targetHero.Hero.Data.ExpCurve, 100);

            if (targetHero.Hero.Exp >= expCost)
			{
				targetHero.Hero.Level++;
				expLevelUpSound = null;
				expLevelUpSound = AudioManager.getInstance().PlaySound(AudioConstants.SOUND_HEROLEVELUP, false);
				initPlus(srcHero, targetHero);

                if (efx == null)
				{
					efx = GameObject.Instantiate(Resources.Load("FX/renwu-shengji")) as GameObject;
				}
				efx.transform.parent = heroPos.transform.GetChild(0);
				efx.transform.localPosition = Vector3.zero;

				if(ExpEfx == null)
				{
					ExpEfx = GameObject.Instantiate(Resources.Load("FX/jingyantiao")) as GameObject;
				}
				ExpEfx.transform.parent = awe.sliderExp.transform;
				ExpEfx.transform.localPosition = Vector3.zero;
				ExpEfx.transform.localScale = Vector3.one;
			}
			else
			{
				totalCost = Math.Max(0, totalCost - costStep);
				totalExp = Math.Max(0, totalExp - expStep);
                awe.setTotalCost(totalCost);
                awe.setGainExp(totalExp + string.Empty);
                // Caps the exp at the requirement so the next frame takes the level-up branch.
                // Example: requirement 500, exp 490 and step 20 give 500 instead of 510.
                if (targetHero.Hero.Exp + expStep > expCost)
				{
					targetHero.Hero.Exp = expCost;
				}
				else
				{
					targetHero.Hero.Exp += expStep;
				}

				if (expLevelSound == null || !expLevelSound.isPlaying)
				{
					expLevelSound = null;
					expLevelSound = AudioManager.getInstance().PlaySound(AudioConstants.SOUND_EXPLEVELUP, false);
				}
				// Stops once the clone reaches the server's exp or its max level, then redraws the
				// real hero's stats.
				if(targetHero.Hero.Exp >= heroContainer.Hero.Exp || targetHero.Hero.Level >= targetHero.Hero.MaxLevel)
				{
					initData();
					initPlus(null, heroContainer);

                    isAnimOn = false;
					awe.showSkip(false);
					return;
				}
				shopHeroExp(targetHero.Hero, targetHero.Hero.Exp);
			}
		}

		private void shopHeroExp(Hero hero, int heroExp)
		{
			if(awe != null)
			{
				// Progress within the current level: the getTotalLevelExp value is subtracted from
				// both the exp and the next-level requirement. Example: 400 subtracted,
				// requirement 700 and exp 550 show 150 of 300.
				int levelupNeedExp = HeroHelper.getTotalLevelExp(hero);
				int expVal = heroExp - levelupNeedExp;
				int allVal = Calculation.Instance().GetLevelExp(hero.Level + 1, ExpType.Curve, hero.Data.ExpCurve, 100) - levelupNeedExp;		
				awe.setHeroExp(expVal,allVal, false);	
			}
		}
    }
    
}
