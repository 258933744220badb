/*
 * Shows a read-only detail screen for one hero: an attribute list, skill descriptions, costs and a
 * 3D model of the hero. open takes a hero container, an optional existing background and a close
 * callback. If no background is passed it loads both the menu and background prefabs; if one is
 * passed it reuses it and loads only the menu. onInstantiated then fills the menu through initData
 * and refreshInfo and wires the buttons. destory reverses what onBgInstantiated changed,
 * destroying this object and calling the close callback last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using COTK.Helpers;
using DrasaNia.Framework;

public class HeroPiecesMenuManager : NUIManager
{
	/// <summary>
	/// Prefab names passed to UIManager.openUI in open; the menu prefab must carry a
	/// UIHeroPieceMenu component and the background one a UIFullBGMenu.
	/// </summary>
	protected const string UI_PREFAB = "UIHeroPieceMenu";
	protected const string BG_PREFAB = "UIFullBG";
    /// <summary>
    /// Layer given to the hero model, its holder object and the slide set up in initData, so they
    /// all render on the same layer.
    /// </summary>
    private const int UI_LAYER = 10;
	
	protected UIHeroPieceMenu menu = null;
	protected GameObject window = null;
	protected GameObject windowBG = null;
	
	/// <summary>
	/// MenuLoaded and ItemLoaded are set together at the end of onInstantiated, so Update can rely
	/// on menu being assigned once both are true.
	/// </summary>
	protected bool MenuLoaded = false;
	protected bool BGLoaded = false;
    protected bool ItemLoaded = false;

    protected model.hero.HeroContainer oldHero;
    protected model.hero.HeroContainer heroContainer = null;
    /// <summary>
    /// Request flag read by Update; a refresh waits until the menu has loaded and then runs once.
    /// </summary>
    protected bool needRefresh = false;
    /// <summary>
    /// Sprite names for the two tab buttons: the clicked tab's button gets index 0 and the other
    /// button gets index 1.
    /// </summary>
    private String[] tabName = new String[] { "label_down", "label_on" };

    /// <summary>
    /// Holder object for the hero model, created lazily in initData with its own UIPanel and
    /// destroyed in closeMenu.
    /// </summary>
    private GameObject heroPos;

    private bool exTopBarVisiable;
    /// <summary>
    /// Close callback taken from the third open parameter and called after the screen closes,
    /// either from the back button or from destory.
    /// </summary>
    private OnEvent buttonClose;

    private bool isOnlyDisplay = false;

    /// <summary>
    /// Transform returned by the hero factory; initData reads the UIHeroDetail under it to shrink
    /// and lock the overhead display.
    /// </summary>
    private Transform heroTrans;
 
    /// <summary>
    /// Polls every frame, so a refresh asked for before the menu exists waits until onInstantiated
    /// has finished.
    /// </summary>
    void Update()
    {
        if (needRefresh && MenuLoaded && ItemLoaded)
        {
            // Cleared before the call, so a refreshInfo that throws does not run again on every
            // later frame.
            needRefresh = false;
            refreshInfo();
        }
    }

	private void onOpenCompleted(GameObject go)
	{
		
	}
	
	/// <summary>
	/// Callback for the menu prefab. The data must be filled before the load flags are set, so
	/// Update never calls refreshInfo on a half-built menu.
	/// </summary>
	private void onInstantiated(GameObject window)
	{
		this.window = window;
		
		if(this.window != null)
		{
			menu = this.window.GetComponent<UIHeroPieceMenu>();

            initData();

            refreshInfo();

            menu.registTechClick(onTechClick);
            menu.registInfoClick(onInfoClick);
            menu.registBackClick(onCloseClick);
            menu.registMergeClick(onMergeClick);
            menu.registSrcClick(onSrcClick);
			
			MenuLoaded = true;
            ItemLoaded = true;
		}
	}

    protected void onEquipItemInstantiated(GameObject equipPrefab)
    {
        
    }

	/// <summary>
	/// Callback for the background, also called directly from reopen for a background passed into
	/// open. It pauses the main camera and hides the main menu's other bar and head bar; destory
	/// turns these back on.
	/// </summary>
	private void onBgInstantiated(GameObject windowBG)
	{
		this.windowBG = windowBG;
		
		if(this.windowBG != null)
		{
			UIFullBGMenu fullBGMenu = this.windowBG.GetComponent<UIFullBGMenu>();
			
			BGLoaded = true;

            model.GameManager.getInstance().pauseMainCamera();

            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);

            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
		}
	}

    /// <summary>
    /// arg must be a List&lt;object&gt; with at least three entries, or null: [0] hero container,
    /// [1] background GameObject, [2] OnEvent close callback. Any entry may be null. A shorter list
    /// throws ArgumentOutOfRangeException, and entries of the wrong type throw
    /// InvalidCastException.
    /// </summary>
    public override void open(object arg)
    {
        // Registers this instance with the client notifier; destory calls the matching Unbind.
        COTK.ClientNotifier.Instance().Bind<HeroPiecesMenuManager>(this);

        // Local copy that shadows the field; it is stored into the field further down, so a null
        // arg clears any earlier hero.
        model.hero.HeroContainer heroContainer = null;


        GameObject bg = null;
        if (arg != null)
        {
            List<object> parms = (List<object>)arg;

            if (parms[0] != null)
            {
                heroContainer = (model.hero.HeroContainer)parms[0];
            }

            if (parms[1] != null)
            {
                bg = (GameObject)parms[1];
            }

            if (parms[2] != null)
            {
                buttonClose =  (OnEvent)parms[2];
            }
        }

        windowBG = bg;
        this.heroContainer = heroContainer;

        // Without a passed background, both prefabs are opened together, and each one's callback
        // runs when its own instance is ready.
        if (windowBG == null)
        {
            string[] uiLst = new string[] { UI_PREFAB, BG_PREFAB };
            ui.OnInstantiateOver[] equipLst = new ui.OnInstantiateOver[] { onInstantiated, onBgInstantiated };

            ui.UIManager.getInstance().openUI(uiLst, onOpenCompleted, equipLst, this.anchor, true);	
        }
        else
        {
            // isHasBG marks the background as owned by the caller, so destory leaves it open.
            this.isHasBG = true;

            reopen(null);
        }
    }

    /// <summary>
    /// Works only when windowBG is set; otherwise it does nothing. It repeats the background setup
    /// on the existing object and opens just the menu prefab.
    /// </summary>
    public override void reopen(object arg)
    {
        if (windowBG != null)
        {
            this.onBgInstantiated(windowBG);

            string[] uiLst = new string[] { UI_PREFAB };
            ui.OnInstantiateOver[] equipLst = new ui.OnInstantiateOver[] { onInstantiated };

            ui.UIManager.getInstance().openUI(uiLst, onOpenCompleted, equipLst, this.anchor, true); 
        }
    }

    public override void hide(object arg)
	{
		closeMenu();
	}
	
	/// <summary>
	/// Destroys the hero model pieces under the menu's heroPosition and the holder object, then
	/// closes the menu. Object.Destroy is deferred to the end of the frame, so childCount stays the
	/// same while the loop runs and indexing by i reaches every child.
	/// </summary>
	private void closeMenu()
	{
		if(menu != null)
        {
            int heroCount = menu.heroPosition.transform.childCount;

            if (heroCount > 0)
            {
                for (int i = 0; i < heroCount; i++)
                {
                    Transform child = menu.heroPosition.transform.GetChild(i);
                    UnityEngine.Object.Destroy(child.gameObject);
                  
                }
            }

            // heroPos keeps its reference after Destroy, but a destroyed Unity object compares
            // equal to null, so a later initData builds a new holder.
            UnityEngine.Object.Destroy(heroPos);
			menu.close();		
		}
	}
	
	/// <summary>
	/// Teardown order: unbind from the notifier, close the menu, close the background only if this
	/// manager opened it, restore the camera and main menu bars, destroy this GameObject and
	/// finally call the close callback.
	/// </summary>
	public override void destory(object arg)
	{
		COTK.ClientNotifier.Instance().Unbind<HeroPiecesMenuManager>(this);
		
		closeMenu();
		
        if(isHasBG == false && windowBG != null)
		{
			UIFullBGMenu fullBGMenu = windowBG.GetComponent<UIFullBGMenu>();
			fullBGMenu.close();			
		}

        model.GameManager.getInstance().restoreMainCamera();

        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);

        CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);

        UnityEngine.Object.Destroy(this.gameObject);

        if(buttonClose != null)
        {
            buttonClose(null);
        }
	}

    /// <summary>
    /// Shows tab 1 and swaps the button sprites so the tech button gets tabName[0].
    /// </summary>
    private void onTechClick(object arg)
    {
        menu.showTab(1);
        menu.BtnInfo.spriteName = tabName[1];
        menu.BtnTech.spriteName = tabName[0];
    }

    /// <summary>
    /// Shows tab 0 and gives the info button tabName[0], the opposite of onTechClick.
    /// </summary>
    private void onInfoClick(object arg)
    {
        menu.showTab(0);
        menu.BtnInfo.spriteName = tabName[0];
        menu.BtnTech.spriteName = tabName[1];
    }

    private void onEquipClick(object arg)
    {
        menu.showTab(2);
    }

    /// <summary>
    /// Does nothing unless both the menu and the hero container are set. Each skill section first
    /// gets a default: an empty name and, when the skill source gives an unlock star count above
    /// zero, that count followed by the unlock text, otherwise the no-skill text. The skill loop
    /// then overwrites the section for each skill it finds.
    /// </summary>
    protected void initData()
    {
        if (menu != null && heroContainer != null)
        {
            // The holder is created only once, even if initData runs again while it is still
            // alive; its UIPanel depth is 5.
            if (heroPos == null)
            {
                heroPos = new GameObject();
                UIPanel heroUIPanel = heroPos.AddComponent<UIPanel>();
                heroUIPanel.depth = 5;
            }
            
            Hero hero = heroContainer.Hero;
            HeroSource data = heroContainer.Hero.Data;
            MobSource mob = heroContainer.Hero.Mob;

            menu.setHeroPiecesSlide(UI_LAYER, UI_LAYER);

            List<MobSkill> lstSkill = CYMEZO.Game.HeroHelper.GetSkillList(heroContainer.Hero);

            menu.setAuraName(model.TxtConstants.TXT_NULL);

            int starUnlock = HeroHelper.GetHeroSkillSourceUnlock(data, SkillType.Leader);

            // Example: an unlock value of 4 gives the aura description "4" followed by
            // TXT_STARUNLOCKTHESKILL, while 0 or below shows TXT_NULLTECH.
            if (starUnlock > 0)
            {
                menu.setAuraDesc(starUnlock + model.TxtConstants.TXT_STARUNLOCKTHESKILL);
            }
            else
            {
                menu.setAuraDesc(model.TxtConstants.TXT_NULLTECH);
            }

            menu.setPassiveName(model.TxtConstants.TXT_NULL);

            starUnlock = HeroHelper.GetHeroSkillSourceUnlock(data, SkillType.Passive);

            if (starUnlock > 0)
            {
                menu.setPassiveDesc(starUnlock + model.TxtConstants.TXT_STARUNLOCKTHESKILL);
            }
            else
            {
                menu.setPassiveDesc(model.TxtConstants.TXT_NULLTECH);
            }
            // Tech defaults to a visible icon, cost 0 and an empty name until a Normal skill is
            // found.
            menu.SetTechIconVisible(true);
            menu.setTechCost(0);

            menu.setTechName(model.TxtConstants.TXT_NULL);

            starUnlock = HeroHelper.GetHeroSkillSourceUnlock(data, SkillType.Normal);

            if (starUnlock > 0)
            {
                menu.setTechDesc(starUnlock + model.TxtConstants.TXT_STARUNLOCKTHESKILL);
            }
            else
            {
                menu.setTechDesc(model.TxtConstants.TXT_NULLTECH);
            }

            bool isHasNormalSkill = false;
            foreach (MobSkill mobSkill in lstSkill)
            {
                // For heroes whose type is not PLAYABLE every skill is skipped, so the defaults
                // set above stay on screen and the tech cost row is hidden below.
                if (data.Type != HeroType.PLAYABLE)
                {

                    continue;
                }




                SkillSource ss = SourceCache<SkillSource>.GetSource(mobSkill.SkillID);

                int attribidx = 0;

                if (ss.Type == SkillType.Normal)
                {
                    isHasNormalSkill = true;
                    attribidx = 0;
                    if (ss.Name != null)
                    {
                        // The name always shows level 1, e.g. "Slash" becomes "Slash(Lv.1)", but
                        // the cost below uses the skill's own level.
                        menu.setTechName(ss.Name + "(" + "Lv." + 1 + ")");
                        menu.setTechDesc(ss.Description);
                    }
                    menu.setTechIcon((int)(ss.Type));
                    menu.setTechCost(COTK.Helpers.SkillHelper.GetSkillCost(ss, mobSkill.Level));
                }
                else if (ss.Type == SkillType.Leader)
                {
                    attribidx = 1;
                    if (ss.Name != null)
                    {
                        menu.setAuraName(ss.Name);

                        // Leader skill descriptions pass through
                        // LeaderSkillDescHelper.getLongDesc, while passive and normal descriptions
                        // are shown as stored.
                        menu.setAuraDesc(utils.LeaderSkillDescHelper.getLongDesc(ss.Description));
                    }
                }
                else if (ss.Type == SkillType.Passive)
                {
                    attribidx = 1;
                    if (ss.Name != null)
                    {
                        menu.setPassiveName(ss.Name);
                        menu.setPassiveDesc(ss.Description);
                    }
                }
            }

            // Shows or hides the parent of the tech cost label, depending on whether the loop
            // found a Normal skill.
            if (!isHasNormalSkill)
            {
                utils.NGUItools.ShowGameObject(menu.labelTechCost.transform.parent.gameObject, false, 0f);
            }
            else
            {
                utils.NGUItools.ShowGameObject(menu.labelTechCost.transform.parent.gameObject, true, 0f);
            }


            menu.setInfoDesc(data.Description);
            menu.setTalkDesc(data.Dialog);

            //==cost
            menu.setCost(model.TxtConstants.TXT_HEROINFOCOST + hero.Data.Price * hero.Level);
            menu.setCostExp(model.TxtConstants.TXT_HEROINFOEXPCOST + Calculation.Instance().GerHeroMergeExp(hero));

            //添加英雄模型
            heroPos.transform.position = new Vector3(-0.56f, -0.72f, 1f);
            heroPos.layer = UI_LAYER; 
            utils.NMainUnitFactory mainUnitFactory = new utils.NMainUnitFactory();
            // createHero returns a transform at once and calls onLoadHeroFinish when the model is
            // ready; the UIHeroDetail lookup below assumes the returned hierarchy already contains
            // one.
            heroTrans = mainUnitFactory.createHero(heroContainer, null, UI_LAYER, 2.3f, true, 0, true, new modelFactory.HeroModelCreateDone(onLoadHeroFinish), model.BattleUnitState.IDLE, true, 5f, 10f, true, false, 3000);

            UIHeroDetail heroDetail = heroTrans.GetComponentInChildren<UIHeroDetail>();
            // Scales the overhead UI root to 0.8 of its size on each axis, e.g. a scale of 1
            // becomes 0.8.
            heroDetail.uiRoot.transform.localScale = new Vector3(heroDetail.uiRoot.transform.localScale.x * 0.8f, heroDetail.uiRoot.transform.localScale.y * 0.8f, heroDetail.uiRoot.transform.localScale.z * 0.8f);
            heroDetail.level.gameObject.SetActive(false);
            heroDetail.AllowFrameClick(false);
        }
    }

    /// <summary>
    /// Rebuilds the attribute list from scratch: a level row, then twelve attribute rows. Each row
    /// shows base value plus rank bonus, with any remaining difference from the hero's full
    /// attribute value added as a green "+n" tag only when it is positive.
    /// </summary>
    private void refreshInfo()
    {
        if (menu != null && heroContainer != null)
        {
            // Destroy is deferred, so the loop walks every current child. DetachChildren then
            // takes them out of the list right away, so the new items are not mixed with ones that
            // die at frame end.
            for (int i = 0; i < menu.list.transform.childCount;i++)
            {
                Transform child = menu.list.transform.GetChild(i);
                UnityEngine.Object.Destroy(child.gameObject);
            }
            menu.list.transform.DetachChildren();

            Hero hero = heroContainer.Hero;

            string playStr = string.Empty;
            int rareAttValue = 0;



            GameObject CreatItem;
            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            // Every item is first placed at y = 3000; the repositionNow flag at the end of the
            // method sets their final positions.
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            // The text uses NGUI color markup: the bracketed hex code starts a color and "[-]"
            // ends it.
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + model.TxtConstants.TXT_INFO_LV + " " + hero.Level + "[-]";

            // Rank bonuses are read for Rank - 1, e.g. a rank-3 hero uses the rank 2 entry.
            List<AttributeValue> lstRank = Calculation.Instance().GetHeroAttributeList(hero.Data.HeroID, hero.Rank - 1);

            //Add the item freshly
            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int maxHitPoint = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.MaxHitPoint) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.MaxHitPoint);
            playStr = model.TxtConstants.TXT_INFO_HP + " " + maxHitPoint;
            // Example: base HP 200 plus rank bonus 50 shows 250; a full HP of 280 adds " +30",
            // while a full HP of 250 or less adds nothing.
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.MaxHitPoint) - maxHitPoint;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int physicalAttack = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.PhysicalAttack) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.PhysicalAttack);
            playStr = model.TxtConstants.TXT_INFO_PHYDAMAGE + " " + physicalAttack;
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.PhysicalAttack) - physicalAttack;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int spellpower = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.SpellAttack) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.SpellAttack);
            playStr = model.TxtConstants.TXT_INFO_TEHDAMAGE + " " + spellpower;
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.SpellAttack) - spellpower;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int physicalDefense = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.PhysicalDefense) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.PhysicalDefense);
            playStr = model.TxtConstants.TXT_INFO_ARMOR + " " + physicalDefense;
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.PhysicalDefense) - physicalDefense;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int spellDefense = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.SpellDefense) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.SpellDefense);
            playStr = model.TxtConstants.TXT_INFO_MAGICDEFENCE + " " + spellDefense;
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.SpellDefense) - spellDefense;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int htChance = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.HitChance) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.HitChance);
            // Percent rows add a fixed offset before printing, e.g. a base plus rank hit value of
            // 3 shows as 98%. The green extra is not offset and carries its own percent sign.
            playStr = model.TxtConstants.TXT_INFO_HIT + " " + (htChance + 95) + "%";
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.HitChance) - htChance;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "%[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int ddtChance = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.DodgeChance) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.DodgeChance);
            // Dodge and critical chance each add 5, e.g. a value of 0 prints "5%".
            playStr = model.TxtConstants.TXT_INFO_MISS + " " + (ddtChance + 5) + "%";
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.DodgeChance) - ddtChance;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "%[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int ctChance = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.CriticalChance) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.CriticalChance);
            playStr = model.TxtConstants.TXT_INFO_CRITICAL + " " + (ctChance + 5) + "%";
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.CriticalChance) - ctChance;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "%[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int cdg = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.CriticalDamage) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.CriticalDamage);
            // Critical damage adds 150, e.g. a value of 20 prints "170%".
            playStr = model.TxtConstants.TXT_INFO_CRITICALDAMAGE + " " + (cdg + 150) + "%";
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.CriticalDamage) - cdg;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "%[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int healHp = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.HealingRatio) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.HealingRatio);
            playStr = model.TxtConstants.TXT_INFO_HEALHP + " " + healHp;
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.HealingRatio) - healHp;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int physicalPenetration = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.PhysicalPenetration) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.PhysicalPenetration);
            playStr = model.TxtConstants.TXT_INFO_PIECEARMOR + " " + physicalPenetration;
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.PhysicalPenetration) - physicalPenetration;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            CreatItem = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
            CreatItem.transform.localPosition = new Vector3(0, 3000);
            int spellPenetration = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.SpellPenetration) + HeroHelper.GetHeroRankAttribute(lstRank, AttributeType.SpellPenetration);
            playStr = model.TxtConstants.TXT_INFO_PIECEMAGIC + " " + spellPenetration;
            rareAttValue = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.SpellPenetration) - spellPenetration;
            if (rareAttValue > 0)
            {
                playStr += " [1baa0D]+" + rareAttValue + "[-]";
            }
            CreatItem.GetComponent<UILabel>().text = "[281c0a]" + playStr + "[-]";

            // Set only after all thirteen rows exist, so the layout pass places them all at once.
            menu.list.repositionNow = true;
        }
    }

    private void onMergeClick(object arg)
    {
        

    }

    private PopMainGeneralListManager srcListPanel;
    /// <summary>
    /// Opens a general list popup with a parameter list of [done callback, close callback, source
    /// dictionary for this hero's ID]; the popup is expected to call onSrcDoneClick with the chosen
    /// entry.
    /// </summary>
    private void onSrcClick(object arg)
    {
        Dictionary<String, String> heroFromDic = HeroHelper.GetHeroFromStringList(heroContainer.Hero.Data.HeroID);

        List<object> parms = new List<object>();
        parms.Add(new OnEvent(onSrcDoneClick));
        parms.Add(new OnEvent(onSrcClose));
        parms.Add(heroFromDic);

        srcListPanel = (PopMainGeneralListManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainGeneralListControl", parms, false, false);
    }

    private void onSrcClose(object arg)
    {

    }

    /// <summary>
    /// arg is a one-based number in string form, converted to a zero-based index, e.g. "3" becomes
    /// campaign 2. A null arg does nothing, and text that is not a whole number makes int.Parse
    /// throw FormatException. The background is handed on to the campaign jump.
    /// </summary>
    private void onSrcDoneClick(object arg)
    {
        if (arg == null)
        {
            return;
        }

        int campaignNum = int.Parse((String)arg) - 1;

        HeroHelper.GotoCampaignByHeroFromList(heroContainer.Hero.Data.HeroID, campaignNum, this.windowBG);
    }
	
	/// <summary>
	/// Back button handler: calls the inherited close first, then the caller's close callback.
	/// </summary>
	private void onCloseClick(object arg)
	{		
		close(null);

        if (buttonClose != null)
        {
            buttonClose(null);
        }
	}

    /// <summary>
    /// Moves the model's parent, not the model itself, under heroPos, so obj must have a parent.
    /// The parent is then reset to the holder's origin with unit scale and turned 165 degrees about
    /// the Y axis. Nothing happens if the holder was already destroyed and compares equal to null.
    /// </summary>
    private void onLoadHeroFinish(GameObject obj)
    {
        if (obj != null && heroPos != null)
        {
            obj.transform.parent.parent = heroPos.transform;
            obj.transform.parent.localPosition = Vector3.zero;
            obj.transform.parent.localRotation = Quaternion.AngleAxis(165, new Vector3(0, 1, 0));
            obj.transform.parent.localScale = Vector3.one;
        }
    }

}
