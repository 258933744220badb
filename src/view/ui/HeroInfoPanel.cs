/*
 * Shows one hero's detail screen: a 3D model, stats, skills, bonds, six equipment slots and
 * buttons for promotion, evolution, breakthrough, level merge and skill merge. open reads an
 * argument list and loads the menu prefab, plus a full background prefab when the caller gives
 * none; the instantiation callbacks then fill every view from heroContainer. hide tears the menu
 * contents down and reopen loads the menu prefab again while the panel object survives. Server
 * results arrive through observer methods bound to a client notifier; they set needRefresh so that
 * Update rebuilds the slot group and stat list once the menu has loaded. The isOpened flag gates
 * those observers, and destory undoes the camera pause and main-menu bar hiding done when the
 * background appears.
 */
using UnityEngine;
using ui;
using model;
using model.hero;
using System.Collections.Generic;

using COTK.Models;
using CYMEZO.Game;
using utils;
using DrasaNia.Framework;
using modelFactory;
using COTK.Helpers;
using COTK.Controllers;

namespace view.ui
{
    /// <summary>
    /// The lifecycle runs open, then onInstantiated and onBgInstantiated (or reopen when the caller
    /// supplies a background), then any number of hide and reopen pairs, and finally destory.
    /// destory unbinds from the notifier and destroys this panel's own game object.
    /// </summary>
    public class HeroInfoPanel : NUIManager
    {
        /// <summary>
        /// Both prefab names go to openUI together. Their order pairs them with the onInstantiated
        /// and onBgInstantiated callbacks passed in the same positions.
        /// </summary>
        protected const string UI_PREFAB = "UIHeroInfoPanel";
        protected const string BG_PREFAB = "UIFullBG";
        /// <summary>
        /// This layer index is given to the hero stage object, the hero model and the pooled
        /// equipment icons, so all three render on the same layer.
        /// </summary>
        private const int UI_LAYER = 10;
        //確定顯示模式
        public HeroListMode showMode;

        /// <summary>
        /// menu stays null until onInstantiated runs, which is why closeMenu, refreshInfo, initData
        /// and initItemGroup check it before use.
        /// </summary>
        protected UIHeroInfo menu;
        protected GameObject window;
        protected GameObject windowBG;

        /// <summary>
        /// MenuLoaded and ItemLoaded are both set at the end of onInstantiated. Update waits for
        /// both, so a server event that arrives earlier only leaves needRefresh pending.
        /// </summary>
        protected bool MenuLoaded;
        protected bool BGLoaded;
        protected bool ItemLoaded;

        /// <summary>
        /// oldHero is a container around a clone of the hero, taken by onPromotionClick before the
        /// rank-up request. onPromotionDone reads its rank-equip data, and the promotion popup
        /// receives it next to the updated container.
        /// </summary>
        protected HeroContainer oldHero;
        protected HeroContainer heroContainer;
        /// <summary>
        /// Observers and ForgeHeroInit set needRefresh instead of redrawing directly. Update
        /// consumes it on the next frame in which the menu is loaded.
        /// </summary>
        protected bool needRefresh;

        protected PopEquipMergeManager popEquipMergeMgr;
        protected PopHeroPromotionManager popPromMgr;

        /// <summary>
        /// The keys are slot indexes 0 to 5. initItemGroup rebuilds the entries and
        /// onEquipItemClick reads them. Entries for equipped slots carry a null item, so clicks on
        /// those slot buttons stop early.
        /// </summary>
        private Dictionary<int, ItemSlotStatus> ItemBarStatus = new Dictionary<int, ItemSlotStatus>();

        private GameObject heroPos;
        private bool exTopBarVisiable;

        /// <summary>
        /// Index 0 marks the selected tab button and index 1 the unselected ones, as the three tab
        /// click handlers apply them.
        /// </summary>
        private string[] tabName = { "label_down", "label_on" };

        /// <summary>
        /// These status codes are passed to the menu's equip-table methods. ItemBarStatus only
        /// stores NONE, EQUIPED, FORGE and HAVE; the _LEVEL and FORGE_NO codes only choose how a
        /// slot button is drawn.
        /// </summary>
        private static readonly int ITEMSTATUS_HAVE = 0;
        private static readonly int ITEMSTATUS_FORGE = 1;
        private static readonly int ITEMSTATUS_NONE = 2;
        private static readonly int ITEMSTATUS_EQUIPED = 3;
        private static readonly int ITEMSTATUS_FORGE_LEVEL = 4;
        private static readonly int ITEMSTATUS_HAVE_LEVEL = 5;
        private static readonly int ITEMSTATUS_FORGE_NO = 6;

        /// <summary>
        /// buttonClose is taken from open's argument list. It is invoked by onCloseClick after
        /// close and by destory as its last step.
        /// </summary>
        private OnEvent buttonClose;
        /// <summary>
        /// isOnlyDisplay comes from open's argument index 3, and initData forces it to true for
        /// non-Normal heroes. While true, the action buttons are hidden, the skill merge button is
        /// hidden and every equipment slot is drawn empty.
        /// </summary>
        private bool isOnlyDisplay;

        /// <summary>
        /// efxPromotion holds the rank-up effect. It is destroyed either when its
        /// DelayedDestroyController fires PlayEfxCallBack or by closeMenu, whichever comes first.
        /// </summary>
        private GameObject efxPromotion;
        /// <summary>
        /// heroTrans is the transform returned by the model factory. onPromotionDone uses it to
        /// reach UIHeroDetail for the cheer animation.
        /// </summary>
        private Transform heroTrans;
        //紀錄畫面是否已被開啟過
        private bool isOpened = false;

        private bool initHeroDone = false;

        /// <summary>
        /// Update polls once per frame. The flag is cleared before rebuilding, so one event or
        /// several events in the same frame lead to a single rebuild of the slots and stat rows.
        /// </summary>
        void Update()
        {
            if (needRefresh && MenuLoaded && ItemLoaded)
            {
                needRefresh = false;
                initItemGroup();
                refreshInfo();
            }
        }

        private void onOpenCompleted(GameObject go)
        {
        }

        public override void close(object arg)
        {
            base.close(arg);
        }

        /// <summary>
        /// This callback runs when the menu prefab is instantiated. It is also the point where
        /// reopen's fresh menu gets all handlers and data again.
        /// </summary>
        private void onInstantiated(GameObject window)
        {
            this.window = window;

            if (this.window != null)
            {
                menu = this.window.GetComponent<UIHeroInfo>();
                // The promotion button starts disabled and grey. initItemGroup later re-enables
                // its collider with either the real handler or a handler that only shows warnings.
                menu.btnPromotion.collider.enabled = false;
                utils.NGUItools.SpriteChangeToGrey(menu.btnPromotion, false);

                // Every button handler is registered before any data is drawn. Each open or reopen
                // creates a new menu instance that starts without handlers.
                menu.registTechClick(onTechClick);
                menu.registInfoClick(onInfoClick);
                menu.registChainClick(onChainClick);
                menu.registNextChainClick(onChainNextClick);
                menu.registEquipClick(onEquipClick);
                menu.registBackClick(onCloseClick);
                menu.registEquipItemClick(onEquipItemClick);
                menu.registPromotionClick(onPromotionClick);
                menu.registEvoClick(onEvoClick);
                menu.registUpgradeClick(onUpgradeClick);
                menu.registBreakClick(onBreakClick);
                menu.registSkillMergeClick(onNomalSkillClick);
                menu.registMergeClick(onMergeClick);
                menu.registViewSourceClick(onViewSource);

                menu.SetMode(showMode);

                // initData must run before showHeroInfoByType because it fills chainList, which
                // decides whether the bond tab and next-bond arrow appear. It may also force
                // isOnlyDisplay, which initItemGroup then reads.
                initData();
                initHero();

                initItemGroup();

                showHeroInfoByType();
                refreshInfo();

                // The flags are set only after the first full draw. An event raised during these
                // calls therefore waits for Update instead of redrawing a half-built menu.
                MenuLoaded = true;
                ItemLoaded = true;

                // From here on the observer methods act on notifications; hide clears the flag
                // again.
                this.isOpened = true;
            }
        }

        protected void onEquipItemInstantiated(GameObject equipPrefab)
        {

        }

        /// <summary>
        /// This callback runs with the background prefab instance, or with the caller's background
        /// when reopen invokes it directly.
        /// </summary>
        private void onBgInstantiated(GameObject windowBG)
        {
            this.windowBG = windowBG;

            if (this.windowBG != null)
            {
                UIFullBGMenu menuBG = this.windowBG.GetComponent<UIFullBGMenu>();
                BGLoaded = true;

                // Pausing the main camera and hiding the other and head bars is undone only in
                // destory. reopen calls this method again on the kept background, so the state is
                // applied again after a hide.
                model.GameManager.getInstance().pauseMainCamera();
                CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
                CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
            }
        }

        public override void open(object arg)
        {
            // Binding lets the observer-tagged methods receive notifications. The binding stays in
            // place through hide and is removed only in destory, which is why the handlers check
            // isOpened.
            COTK.ClientNotifier.Instance().Bind<HeroInfoPanel>(this);

            HeroContainer heroCon = null;
            GameObject backgroundObj = null;
            if (arg != null)
            {
                // arg must be a List<object> with at least four entries: hero container,
                // background object, close callback and display-only flag. Each entry is skipped
                // when null. A fifth entry, a boxed int, sets showMode; a list of exactly four
                // entries yields NORMAL. When arg itself is null, showMode keeps its previous
                // value.
                System.Collections.Generic.List<object> listArgs = (System.Collections.Generic.List<object>)arg;
                if (listArgs[0] != null)
                    heroCon = (HeroContainer)listArgs[0];
                if (listArgs[1] != null)
                    backgroundObj = (GameObject)listArgs[1];
                if (listArgs[2] != null)
                    buttonClose = (OnEvent)listArgs[2];
                if (listArgs[3] != null)
                    isOnlyDisplay = (bool)listArgs[3];
                if (listArgs.Count > 4) showMode = (HeroListMode)(int)listArgs[4];
                else showMode = HeroListMode.NORMAL;
            }

            windowBG = backgroundObj;
            heroContainer = heroCon;

            // Without a supplied background, both prefabs are loaded and each callback receives
            // its own instance. With one, isHasBG marks the background as the caller's, so destory
            // leaves it open, and reopen reuses it.
            if (windowBG == null)
            {
                UIManager.getInstance().openUI(new string[] { UI_PREFAB, BG_PREFAB }, onOpenCompleted, new OnInstantiateOver[] { onInstantiated, onBgInstantiated }, anchor, true);
            }
            else
            {
                isHasBG = true;
                reopen(null);
            }
        }

        public override void reopen(object arg)
        {
            // The flag is set before the menu prefab is requested again.
            isOpened = true;

            // reopen does something only when a background object is held. The menu prefab is
            // loaded again, onInstantiated redraws every view from heroContainer, and the
            // equipment popup hidden by hide is reopened.
            if (windowBG != null)
            {
                onBgInstantiated(windowBG);
                UIManager.getInstance().openUI(new string[] { UI_PREFAB }, onOpenCompleted, new OnInstantiateOver[] { onInstantiated }, anchor, true);
                
                if (popEquipMergeMgr != null)
                {
                    popEquipMergeMgr.reopen(null);
                }
            }
        }

        public override void hide(object arg)
        {
            // Observer events are ignored from here on. The panel stays bound, and it keeps
            // heroContainer and windowBG so that reopen can rebuild the same hero.
            this.isOpened = false;
            closeMenu();
            if (popEquipMergeMgr != null)
            {
                popEquipMergeMgr.hide(null);
            }
        }

        private void closeMenu()
        {
            // Pooled equipment icons are handed back first, while the menu still exists.
            freeCache();
            if (efxPromotion != null)
            {
                Destroy(efxPromotion);
            }

            if (popPromMgr != null)
            {
                popPromMgr.close(null);
            }

            if (menu != null)
            {
                menu.ClearChainList();
                // count is read once before the loop. Destroy only takes effect at the end of the
                // frame, so GetChild(i) still finds each child and every one is queued for
                // destruction.
                int count = menu.heroPosition.transform.childCount;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        Transform trans = menu.heroPosition.transform.GetChild(i);
                        Destroy(trans.gameObject);
                    }
                }
                // The view and button of each of the six slots are set to the empty status.
                for (int i = 1; i <= 6; ++i)
                {
                    this.ItemBarStatus.Clear();
                    menu.UpdateEquipViewTable(i - 1, ITEMSTATUS_NONE, null);
                    menu.UpdateEquipBtnTable(i - 1, ITEMSTATUS_NONE, null);
                    ItemSlotStatus item = new ItemSlotStatus(null, ITEMSTATUS_NONE);
                    this.ItemBarStatus.Add(i - 1, item);
                }
                
                // heroPos is destroyed here without being set to null. Unity treats a destroyed
                // object as equal to null, so initHero builds a new stage on a later open.
                Destroy(heroPos);
                menu.close();
            }
        }

        public override void destory(object arg)
        {
            COTK.ClientNotifier.Instance().Unbind<HeroInfoPanel>(this);

            // The floating attribute labels created by showEquipAddLabel are destroyed here, so
            // none outlive the panel.
            if (labelEffectList.Count > 0)
            {
                foreach (efx.PopLabelEffect l in labelEffectList)
                {
                    if (l != null)
                    {
                        l.DestroyLabel();
                    }
                }
            }

            labelEffectList.Clear();

            closeMenu();
            if (popEquipMergeMgr != null)
            {
                popEquipMergeMgr.close(null);
            }

            // The background is closed only when this panel loaded it itself. A background handed
            // in through open belongs to the caller.
            if (!isHasBG && windowBG != null)
            {
                UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
                bgMenu.close();
            }

            // This reverses onBgInstantiated: the main camera resumes and both main-menu bars are
            // shown again.
            model.GameManager.getInstance().restoreMainCamera();

            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
            CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);

            Destroy(gameObject);

            // The close callback runs after Destroy has been requested. Unity removes the object
            // at the end of the frame, so the callback still runs in this frame.
            if (buttonClose != null)
            {
                buttonClose(null);
            }
        }

        /// <summary>
        /// Shows the bond at chainIndex: its point indicator, name, the item icons of its heroes,
        /// its type icon and its property text. Nothing changes when chainIndex is past the end,
        /// which includes an empty chainList.
        /// </summary>
        private void showHeroChainInfo()
        {
            if (chainIndex >= chainList.Count) return;

            menu.setChainPoint(chainIndex, chainList.Count);

            BuffSource chain = chainList[chainIndex];
            menu.setChainName(chain.Name);
            List<int> heroIdList = chain.HeroList;

            List<Item> hitems = new List<Item>();
            for (int i = 0; i < heroIdList.Count; i++)
            {
                // Heroes whose item id is 0 or less are left out of the icon list, so the list can
                // be shorter than HeroList.
                int ItemID = ItemHelper.getItemIDByHeroID(heroIdList[i]);
                if (ItemID > 0)
                {
                    Item hitem = ItemHelper.createItem(ItemID, 1);
                    hitems.Add(hitem);
                }
            }
            menu.UpdateChainList(hitems);
            int totalNum = ChainHelper.GetChainType(chain);
            menu.setPropChainName(ChainHelper.GetChainPropNameString(chain));
            // The sprite name is built from the chain type number; for example, a type of 3
            // selects "icon_chain3".
            menu.ImgChainType.spriteName = "icon_chain" + totalNum;
            menu.setPropChainDesc(ChainHelper.GetChainString(chain));
        }

        private void showHeroInfoByType()
        {
            //英雄
            if (this.heroContainer != null)
            {
                // Heroes other than Normal type get tab 3 and lose the tech, bond and info tab
                // buttons and the stat list. The method returns before the Normal branch could
                // show them again.
                if (heroContainer.Hero.Data.Type != HeroType.Normal)
                {
                    //非飞将类型要隐藏很多东西
                    //立即启用【专精】面板
                    menu.showTab(3);
                    menu.BtnTech.transform.parent.gameObject.SetActive(false);
                    menu.BtnChain.transform.parent.gameObject.SetActive(false);
                    menu.BtnInfo.transform.parent.gameObject.SetActive(false);
                    menu.list.gameObject.SetActive(false);
                    return;
                }



                // Normal heroes open on the tech tab. The bond button appears only with at least
                // one bond, and the next-bond arrow only with two or more.
                onTechClick(null);
                if (chainList == null || chainList.Count <= 0)
                {
                    menu.BtnChain.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    if (chainList.Count > 1)
                        menu.rootNextChain.SetActive(true);
                    else
                        menu.rootNextChain.SetActive(false);
                    menu.BtnChain.transform.parent.gameObject.SetActive(true);
                }

                menu.BtnTech.transform.parent.gameObject.SetActive(true);
                menu.BtnInfo.transform.parent.gameObject.SetActive(true);
                menu.list.gameObject.SetActive(true);
            }
        }

        private void onTechClick(object arg)
        {
            // Each tab handler shows its own tab (info 0, tech 1, bond 2) and gives the selected
            // button tabName[0] and the other two tabName[1].
            menu.showTab(1);
            menu.BtnInfo.spriteName = tabName[1];
            menu.BtnTech.spriteName = tabName[0];
            menu.BtnChain.spriteName = tabName[1];
        }

        private void onInfoClick(object arg)
        {
            menu.showTab(0);
            menu.BtnInfo.spriteName = tabName[0];
            menu.BtnTech.spriteName = tabName[1];
            menu.BtnChain.spriteName = tabName[1];
        }

        private void onChainClick(object arg)
        {
            menu.showTab(2);
            menu.BtnInfo.spriteName = tabName[1];
            menu.BtnTech.spriteName = tabName[1];
            menu.BtnChain.spriteName = tabName[0];
        }

        /// <summary>
        /// chainIndex is the position in chainList of the bond on screen. onChainNextClick moves it
        /// with wrap-around, and showHeroChainInfo ignores an index past the end.
        /// </summary>
        private int chainIndex = 0;
        private List<BuffSource> chainList = new List<BuffSource>();

        private void onChainNextClick(object arg)
        {
            // arg is the button's string: "0" steps forward and any other number steps back, both
            // wrapping. With three bonds, index 2 and "0" goes to 0; index 0 and "1" goes to 2.
            // Parsing happens before the empty-list check, so arg must be numeric even when there
            // are no bonds.
            int dir = int.Parse((string)arg);
            if (chainList == null || chainList.Count <= 0) return;
            if (dir == 0)
            {
                if (chainIndex < chainList.Count - 1) chainIndex++;
                else chainIndex = 0;
            }
            else if (chainIndex > 0)
                chainIndex--;
            else
                chainIndex = chainList.Count - 1;



            showHeroChainInfo();
        }

        private void onEquipClick(object arg)
        {
            // This shows tab 2, the same tab onChainClick selects, but it leaves the tab button
            // sprites as they are.
            menu.showTab(2);
        }

        private void initHero()
        {
            // The hero stage is built only while heroPos compares as null. After closeMenu
            // destroys it, a later open builds a fresh one.
            if (heroPos == null)
            {
                heroPos = new GameObject();
                // A UIPanel with depth 5 on UI_LAYER holds the model at a fixed world position.
                UIPanel panel = heroPos.AddComponent<UIPanel>();
                panel.depth = 5;
                heroPos.transform.position = new Vector3(-0.56f, -0.72f, 1);
                heroPos.layer = UI_LAYER;
                NMainUnitFactory factory = new NMainUnitFactory();
                // The model loads asynchronously, and onLoadHeroFinish later moves it under
                // heroPos. The transform returned here is searched at once for UIHeroDetail.
                heroTrans = factory.createHero(heroContainer, heroPos.transform, UI_LAYER, 2.3f, true, 0,
                                                    true, new HeroModelCreateDone(onLoadHeroFinish), BattleUnitState.IDLE, true,5.0f,10.0f,true,false,3000);
                UIHeroDetail detail = heroTrans.GetComponentInChildren<UIHeroDetail>();

                // The detail overlay is scaled to 0.8 on every axis, its level label is hidden and
                // frame clicks are disabled, so the model only displays.
                detail.uiRoot.transform.localScale = new Vector3(detail.uiRoot.transform.localScale.x * 0.8f,
                                                                detail.uiRoot.transform.localScale.y * 0.8f,
                                                                detail.uiRoot.transform.localScale.z * 0.8f);
                detail.level.gameObject.SetActive(false);

                detail.AllowFrameClick(false);
                WaitingManager.getInstance().UIWaiting(false);
            }
        }

        /// <summary>
        /// fromList is filled by onViewSource with the places where the hero's fragments can be
        /// obtained. onListSet indexes it by the clicked row.
        /// </summary>
        private List<CYMEZO.Game.CampaignSource> fromList = new List<CYMEZO.Game.CampaignSource>();
        private List<CYMEZO.Game.CampaignSource> fromOtherList = new List<CYMEZO.Game.CampaignSource>();
        protected void initData()
        {
            if (this.menu != null && this.heroContainer != null)
            {
                // Non-Normal heroes are shown display-only: the property buttons are hidden here,
                // and isOnlyDisplay set to true makes initItemGroup draw six empty slots.
                if (this.heroContainer.Hero.Data.Type != CYMEZO.Game.HeroType.Normal)
                {
                    isOnlyDisplay = true;
                    utils.NGUItools.ShowGameObject(menu.rootPropButton, false);
                }
                // In display-only or FRAGMENTS mode the action buttons, info grid and skill merge
                // button are hidden. Otherwise rootButton and infoGrid are shown, and
                // initSkillData decides the skill merge button afterwards.
                if (isOnlyDisplay || showMode == COTK.Models.HeroListMode.FRAGMENTS)
                {
                    utils.NGUItools.ShowGameObject(menu.rootButton, false);
                    utils.NGUItools.ShowGameObject(menu.infoGrid, false);
                    utils.NGUItools.ShowGameObject(menu.btnSkillMerge, false);
                }
                else
                {
                    utils.NGUItools.ShowGameObject(menu.rootButton, true);
                    utils.NGUItools.ShowGameObject(menu.infoGrid, true);
                }

                // chainList is replaced on every call, so after a forge or reopen it follows the
                // current hero's id.
                chainList = ChainHelper.GetChain(heroContainer.Hero.HeroID);

                Hero hero = this.heroContainer.Hero;
                HeroSource heroSource = this.heroContainer.Hero.Data;
                MobSource mobSource = this.heroContainer.Hero.Mob;

                this.menu.setHeroName(heroSource.Name);
                // The third setHeroLv argument tells whether the hero has any power level. The
                // maximum level passed alongside also depends on PowerLevel.
                if (hero.PowerLevel > 0)
                {
                    menu.setHeroLv(hero.Level, CYMEZO.Game.Calculation.Instance().GetHeroMaxLevel(hero.HeroID, hero.HeroID, hero.PowerLevel), true);
                }
                else
                {
                    menu.setHeroLv(hero.Level, CYMEZO.Game.Calculation.Instance().GetHeroMaxLevel(hero.HeroID, hero.HeroID, hero.PowerLevel), false);
                }
                this.menu.setHeroPower(CYMEZO.Game.Calculation.Instance().CalculateHeroPower(this.heroContainer.Hero));
                int riseStar = HeroHelper.GetHeroTotalStar(heroSource);

                this.menu.setHeroStarLv(this.heroContainer.Hero.Data.StarLevel, riseStar);
                this.menu.setRank(LanguageCache.Get("RANK_" + hero.Rank));
                this.menu.setRankImg(hero.Rank);

                // At or above the maximum level the exp bar is drawn full with zero values.
                // Otherwise both numbers count from the start of the current level: with a
                // current-level total of 1000, hero.Exp 1250 and a next-level total of 1600, the
                // bar reads 250 of 600.
                if (hero.Level >= CYMEZO.Game.Calculation.Instance().GetHeroMaxLevel(hero.HeroID, hero.HeroID, hero.PowerLevel))
                {
                    this.menu.setHeroExp(0, 0, true);
                }
                else
                {
                    int currentLevel = hero.Level;
                    int currentLevelExp = HeroHelper.getTotalLevelExp(hero);
                    int expA = hero.Exp - currentLevelExp;
                    int expB = CYMEZO.Game.HeroHelper.GetExp(hero, hero.Level + 1) - currentLevelExp;
                    this.menu.setHeroExp(expA, expB);
                }

                // The prime type enum value is reduced by one before it is passed, so a value of 1
                // becomes 0.
                this.menu.setHeroProp((int)mobSource.PrimeType - 1);
                this.initSkillData();

                this.menu.setHeroCountry((int)heroSource.FactionType);
                this.menu.setInfoDesc(heroSource.Description);
                this.menu.setTalkDesc(heroSource.Dialog);
                // The cost shown is price times level; a price of 50 at level 10 shows 500 after
                // the prefix text.
                this.menu.setCost(model.TxtConstants.TXT_HEROINFOCOST + hero.Data.Price * hero.Level);
                this.menu.setCostExp(model.TxtConstants.TXT_HEROINFOEXPCOST + CYMEZO.Game.Calculation.Instance().GerHeroMergeExp(hero));
                // Only Skill and PrimeTypeSkill heroes show skill experience, and only when the
                // calculation for this single hero gives more than 0. All other cases set the
                // label to an empty string.
                if (heroContainer.Hero.Data.Type == HeroType.Skill ||
                    heroContainer.Hero.Data.Type == HeroType.PrimeTypeSkill)
                {
                    List<Hero> selHeroList = new List<Hero>();
                    selHeroList.Add(heroContainer.Hero);
                    int skillExp = CYMEZO.Game.Calculation.Instance().GetHeroUpgradeSkillExp(selHeroList, -1);
                    if (skillExp > 0)
                    {
                        this.menu.setSkillExp(model.TxtConstants.TXT_HEROINFOSKILLEXP + skillExp);
                    }
                    else
                    {
                        this.menu.setSkillExp(string.Empty);
                    }
                }
                else
                {
                    this.menu.setSkillExp(string.Empty);
                }
                if (heroContainer.type == ContainerType.HERO_FRAGMENT)
                {
                    // Fragment progress is set only for containers of type HERO_FRAGMENT.
                    menu.SetFragmentProgress(heroContainer.FragmentCount, heroContainer.FragmentTotal);
                }
                
                showHeroChainInfo();

                // 卡勞迪亞教程，將【關於技能】的文字指示。
                string strNour = string.Format(COTK.IntroImpl.IntroductionConstants.ON_ONHEROINFO, heroSource.Name);
                model.GameManager.getInstance().introductionManager.UpdateIntro(strNour); 
            }
        }

        private void initSkillData()
        {
            // This fills the aura (Leader), passive and tech (Normal) sections, using the first
            // skill of each type in the hero's skill list. For a missing skill it shows the null
            // name, plus either the star count that unlocks it or the no-tech text when no unlock
            // star is found.
            HeroSource heroSource = this.heroContainer.Hero.Data;
            List<MobSkill> mobSkillList = CYMEZO.Game.HeroHelper.GetSkillList(this.heroContainer.Hero);
            // 更新光环技能讯息。
            MobSkill sourceSkill = mobSkillList.Find(s => s.Data.Type == SkillType.Leader);
            if (sourceSkill != null)
            {
                SkillSource tempSkill = SourceCache<SkillSource>.GetSource(sourceSkill.SkillID);
                this.menu.setAuraName(tempSkill.Name);
                string[] splitStrs = tempSkill.Description.Split('|');
                // Only the text before the first '|' of the leader description is shown; a
                // description without '|' is shown whole. Passive descriptions are shown unsplit.
                this.menu.setAuraDesc(splitStrs[0]);
            }
            else
            {
                this.menu.setAuraName(model.TxtConstants.TXT_NULL);
                int star = HeroHelper.GetHeroSkillSourceUnlock(heroSource, SkillType.Leader);
                if (star > 0) {
                    // For example, an unlock star of 3 shows "3" followed by the unlock text.
                    this.menu.setAuraDesc(star + model.TxtConstants.TXT_STARUNLOCKTHESKILL);
                }
                else {
                    this.menu.setAuraDesc(model.TxtConstants.TXT_NULLTECH);
                }            
            }
            // 更新被动技能讯息。
            sourceSkill = mobSkillList.Find(s => s.Data.Type == SkillType.Passive);
            if (sourceSkill != null)
            {
                SkillSource tempSkill = SourceCache<SkillSource>.GetSource(sourceSkill.SkillID);
                this.menu.setPassiveName(tempSkill.Name);
                this.menu.setPassiveDesc(tempSkill.Description);
            }
            else
            {
                this.menu.setPassiveName(model.TxtConstants.TXT_NULL);
                int star = HeroHelper.GetHeroSkillSourceUnlock(heroSource, SkillType.Passive);
                if (star > 0) {
                    this.menu.setPassiveDesc(star + model.TxtConstants.TXT_STARUNLOCKTHESKILL);
                }
                else {
                    this.menu.setPassiveDesc(model.TxtConstants.TXT_NULLTECH);
                }
            }
            // 更新技能讯息。
            bool isShowTech = false;
            menu.SetTechIconVisible(true);
            // The cost is reset to 0 first, so a hero without a Normal skill does not keep an
            // earlier cost.
            this.menu.setTechCost(0);
            sourceSkill = mobSkillList.Find(s => s.Data.Type == SkillType.Normal);
            if (sourceSkill != null)
            {
                isShowTech = true;
                SkillSource tempSkill = SourceCache<SkillSource>.GetSource(sourceSkill.SkillID);
                // The level is shown one higher than stored: a stored level of 0 reads "(Lv.1)".
                this.menu.setTechName(tempSkill.Name + "(Lv." + (sourceSkill.Level + 1) + ")");
                this.menu.setTechDesc(tempSkill.Description);
                this.menu.setTechCost(COTK.Helpers.SkillHelper.GetSkillCost(tempSkill, sourceSkill.Level));
                // Skill merging is offered only while the stored level is below TotalLevel.
                if (sourceSkill.Level >= sourceSkill.Data.TotalLevel)
                {
                    isShowTech = false;
                }
            }
            else
            {
                this.menu.setTechName(model.TxtConstants.TXT_NULL);
                int star = HeroHelper.GetHeroSkillSourceUnlock(heroSource, SkillType.Normal);
                if (star > 0) {
                    this.menu.setTechDesc(star + model.TxtConstants.TXT_STARUNLOCKTHESKILL);
                }
                else {
                    this.menu.setTechDesc(model.TxtConstants.TXT_NULLTECH);
                }
            }
            // The merge button needs an unfinished Normal skill, no display-only flag and a mode
            // other than FRAGMENTS. initData has already hidden it for display-only and FRAGMENTS.
            if (!isShowTech || isOnlyDisplay || showMode == COTK.Models.HeroListMode.FRAGMENTS)
            {
                utils.NGUItools.ShowGameObject(menu.btnSkillMerge, false);
            }
            else
            {
                utils.NGUItools.ShowGameObject(menu.btnSkillMerge, true);
            }
        }

        private void refreshInfo()
        {
            if (this.menu != null)
            {
                // Old rows are queued for destruction and then detached at once. Destroy waits
                // until the end of the frame, and without detaching the list would still count the
                // old rows when it repositions.
                for (int i = 0; i < menu.list.transform.childCount; i++)
                {
                    Transform child = menu.list.transform.GetChild(i);
                    Destroy(child.gameObject);
                }
                menu.list.transform.DetachChildren();

                Hero hero = this.heroContainer.Hero;
                menu.setHeroPower(CYMEZO.Game.Calculation.Instance().CalculateHeroPower(this.heroContainer.Hero));
                string line = string.Empty;
                int variable = 0;

                GameObject obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                // Each row is a copy of menu.listItem parked far off at y 3000. Setting
                // repositionNow at the end makes the list lay the rows out.
                obj.transform.localPosition = new Vector3(0, 3000, 0);
                // Every row's text is wrapped in NGUI color tags, and a positive bonus gets its
                // own color tag inside the line.
                obj.GetComponent<UILabel>().text = "[281c0a]" + model.TxtConstants.TXT_INFO_LV + " " + hero.Level + "[-]";

		// Rank attributes are read for rank minus one. Each row's base is the hero's base
		// attribute plus the matching entry from that list.
		List<AttributeValue> rankList = CYMEZO.Game.Calculation.Instance().GetHeroAttributeList(hero.Data.HeroID, hero.Rank-1);

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                //process add value.
                int basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.MaxHitPoint) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.MaxHitPoint);
                // The bonus is the full attribute minus this base and is appended only when
                // positive. For example, base HP 800 plus rank 200 gives 1000; a full value of
                // 1150 adds "+150", while a full value of 1000 adds nothing.
                line = model.TxtConstants.TXT_INFO_HP + " " + basevalue;
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.MaxHitPoint) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.PhysicalAttack) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.PhysicalAttack);
                line = model.TxtConstants.TXT_INFO_PHYDAMAGE + " " + basevalue;
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.PhysicalAttack) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.SpellAttack) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.SpellAttack);
                line = model.TxtConstants.TXT_INFO_TEHDAMAGE + " " + basevalue;
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.SpellAttack) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);
                
                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.PhysicalDefense) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.PhysicalDefense);
                line = model.TxtConstants.TXT_INFO_ARMOR + " " + basevalue;
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.PhysicalDefense) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.SpellDefense) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.SpellDefense);
                line = model.TxtConstants.TXT_INFO_MAGICDEFENCE + " " + basevalue;
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.SpellDefense) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.HitChance) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.HitChance);
                // The percentage rows add a fixed offset to the shown base but not to the bonus. A
                // hit base of 3 shows 98%; dodge and critical chance add 5, and critical damage
                // adds 150.
                line = model.TxtConstants.TXT_INFO_HIT + " " + (basevalue + 95) + "%";
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.HitChance) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "%[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.DodgeChance) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.DodgeChance);
                line = model.TxtConstants.TXT_INFO_MISS + " " + (basevalue + 5) + "%";
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.DodgeChance) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "%[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.CriticalChance) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.CriticalChance);
                line = model.TxtConstants.TXT_INFO_CRITICAL + " " + (basevalue + 5) + "%";
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.CriticalChance) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "%[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.CriticalDamage) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.CriticalDamage);
                line = model.TxtConstants.TXT_INFO_CRITICALDAMAGE + " " + (basevalue + 150) + "%";
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.CriticalDamage) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "%[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.HealingRatio) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.HealingRatio);
                line = model.TxtConstants.TXT_INFO_HEALHP + " " + basevalue;
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.HealingRatio) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.PhysicalPenetration) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.PhysicalPenetration);
                line = model.TxtConstants.TXT_INFO_PIECEARMOR + " " + basevalue;
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.PhysicalPenetration) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                obj = NGUITools.AddChild(menu.list.gameObject, menu.listItem);
                obj.transform.localPosition = new Vector3(0, 3000, 0);

                basevalue = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(hero, AttributeType.SpellPenetration) + HeroHelper.GetHeroRankAttribute(rankList, AttributeType.SpellPenetration);
                line = model.TxtConstants.TXT_INFO_PIECEMAGIC + " " + basevalue;
                variable = CYMEZO.Game.HeroHelper.GetAttributeValue(hero, AttributeType.SpellPenetration) - basevalue;
                if (variable > 0)
                {
                    line += " [1baa0D]+" + variable + "[-]";
                }
                obj.GetComponent<UILabel>().text = "[281c0a]" + line + "[-]";

                // The list lays out all twelve rows (level plus eleven attributes) together on its
                // next update.
                menu.list.repositionNow = true;
            }
        }

        private void onEquipedClick(object arg)
        {
            // This is the click handler of equipped-slot icons, and arg is the clicked Item. The
            // popup gets status NONE and the same argument order as in onEquipItemClick: item,
            // equip callback, container, status, get-item callback.
            if (heroContainer != null)
            {
                if (arg != null)
                {
                    Item item = (Item)arg;

                    ItemSlotStatus slotStatus;
                    slotStatus = new ItemSlotStatus();
                    slotStatus.item = item;
                    slotStatus.status = ITEMSTATUS_NONE;

                    if (slotStatus.item == null)
                    {
                        return;
                    }

                    List<object> listArgs = new List<object>();
                    listArgs.Add(slotStatus.item);
                    listArgs.Add(new OnEvent(onEquipDoneClick));
                    listArgs.Add(heroContainer);
                    listArgs.Add(slotStatus.status);
                    listArgs.Add(new OnEvent(onGetItemClick));

                    // popEquipMergeMgr is overwritten by each new popup, so hide, reopen and
                    // destory only reach the latest one.
                    popEquipMergeMgr = (PopEquipMergeManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/equipMergeMenuControl", listArgs);
                }
            }
        }

        private void onGetItemClick(object arg)
        {
            // The popup's argument and the background are passed on to the helper that leads to a
            // campaign where the item can be obtained.
            HeroHelper.GotoCampaignFromEquipFromList(arg, windowBG);
        }

        private void onEquipItemClick(object arg)
        {
            if (heroContainer != null)
            {
                if (arg != null)
                {
                    // arg is a slot index string. The index must exist in ItemBarStatus, or the
                    // dictionary lookup throws; equipped slots hold a null item and return below.
                    string index = (string)arg;
                    int it = int.Parse(index);
                    ItemSlotStatus slotStatus = ItemBarStatus[it];

                    if (slotStatus.item == null)
                    {
                        return;
                    }

                    List<object> listArgs = new List<object>();
                    listArgs.Add(slotStatus.item);
                    listArgs.Add(new OnEvent(onEquipDoneClick));
                    listArgs.Add(heroContainer);
                    listArgs.Add(slotStatus.status);
                    listArgs.Add(new OnEvent(onGetItemClick));

                    popEquipMergeMgr = (PopEquipMergeManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/equipMergeMenuControl", listArgs);
                }
            }
        }

        private void onEquipDoneClick(object arg)
        {
            if (arg != null)
            {
                Item item = (Item)arg;

                // Starts the connecting indicator and sends the equip request. EquipItemDone, the
                // ItemEquip observer, stops the indicator and schedules the refresh.
                WaitingManager.getInstance().StartConnecting();
                DataSender.EquipItem(heroContainer, item);
            }
        }

        private void onUpgradeClick(object arg)
        {
            List<object> listArgs = new List<object>();
            listArgs.Add(heroContainer);
            listArgs.Add(windowBG);
            // The merge window gets the container and the background so that it can reuse this
            // panel's backdrop.
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroMergeMenuControl", listArgs);
        }

        private void onEvoClick(object arg)
        {
            // Evolution opens only when the hero reports CanEvolve. HeroEvoFinish then swaps
            // heroContainer for the evolved hero without redrawing anything itself.
            if (heroContainer.Hero.CanEvolve)
            {
                List<object> listArgs = new List<object>();
                listArgs.Add(heroContainer);
                listArgs.Add(new OnEvent(HeroEvoFinish));
                listArgs.Add(windowBG);
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroEvoMenuControl", listArgs);
            }
            else
            {
                MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_ATTENTION, 
                    LanguageCache.Get("TXT_CANNOTEVO"), 
                    model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO);
            }
        }

        private void onBreakClick(object arg)
        {
            // Below gamer level 25 only a tip naming 25 is shown. Otherwise breakthrough is
            // refused below star 4, and at the caps: star 4 with power level 2 or more, or star 5
            // with power level 5 or more. For example, star 5 at power 3 opens the breakthrough
            // window, while star 4 at power 2 shows the max message.
            if (LocalCache.Gamer.Level < 25)
            {
                TipsManager.GetInstance().ShowTips(string.Format(model.TxtConstants.TXT_GAMERLEVELUNLOCK, 25));
                return;
            }
            else
            {
                int startLevel = heroContainer.Hero.Data.StarLevel;
                int powerLevel = heroContainer.Hero.PowerLevel;

                if (startLevel < 4)
                {
                    MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_ATTENTION, 
                        model.TxtConstants.TXT_BRKTHROUGHREQ, 
                        model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO);
                }
                else if ((startLevel == 4 && powerLevel >= 2) ||
                    (startLevel == 5 && powerLevel >= 5))
                {
                    MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_ATTENTION, 
                        model.TxtConstants.TXT_MAXPOWERLEVEL, 
                        model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO);
                }
                else
                {

                    List<object> listArgs = new List<object>();
                    listArgs.Add(heroContainer);
                    listArgs.Add(windowBG);
                    MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroBreakThroughMenuControl", listArgs);
                }
            }
        }

        private void onPromotionClick(object arg)
        {
            // First, the hero's equipment count must reach the number of rank equips listed for
            // its current rank, and that number must be above zero. With two entries for the
            // current rank, a hero with one equipped item gets the warning.
            List<RankEquip> requireEquip = heroContainer.Hero.Data.RankEquipList.FindAll(r => r.Rank == heroContainer.Hero.Rank);

            if (heroContainer.Hero.EquipList.Count < requireEquip.Count || requireEquip.Count <= 0)
            {
                MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_INFO_WAINING_PROMOTION, LanguageCache.Get("TXT_INFO_WAINING_PROMOTION_DESC"), model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO);
                return;
            }
            else if (heroContainer.Hero.Rank >= CYMEZO.Game.Calculation.Instance().GetHeroMaxRank(heroContainer.Hero.Data.StarLevel, LocalCache.Gamer.Level))
            {
                MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_INFO_WAINING_PROMOTION, LanguageCache.Get("TXT_INFO_WAINING_PROMOTION_MAX"), model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO);
                return;
            }
            else
            {
                if (heroContainer.Hero.EquipList.Count >= requireEquip.Count && requireEquip.Count > 0)
                {
                // The clone is stored as oldHero before the request goes out, so onPromotionDone
                // and the popup can show the state from before the rank-up.
                Hero tempHero = HeroHelper.GetHeroClone(heroContainer.Hero);
                oldHero = new HeroContainer(tempHero);
                WaitingManager.getInstance().StartConnecting();
                DataSender.UpgradeRank(heroContainer.Hero.UniqueID);
                }
            }
        }

        private void onCloseClick(object arg)
        {
            // close runs first and the opener's callback after it.
            this.close(null);

            if (buttonClose != null)
            {
                buttonClose(null);
            }
        }
        /// <summary>
        /// Handles a HeroAdd notification. The first event argument is the new hero, whose
        /// container is looked up in the local gamer cache. A forging effect is attached to
        /// heroPos's first child, which expects the model already placed there by onLoadHeroFinish.
        /// </summary>
        [COTK.Observer(COTK.NotifyType.HeroAdd)]
        public void ForgeHeroDone(GameEvent evt)
        {
            if (!isOpened) return;
            WaitingManager.getInstance().StopConnecting();

            Hero newHero = (Hero)evt.getArgs()[0];
            heroContainer = HeroHelper.GetHero(LocalCache.Gamer, newHero.UniqueID);

            GameObject forge = (GameObject)Instantiate(Resources.Load("FX/renwu-shengxing"));
            forge.transform.parent = heroPos.transform.GetChild(0);
            forge.transform.localPosition = Vector3.zero;
            // Invoke finds the method by its name string, so renaming ForgeHeroInit breaks this
            // delayed call without a compile error.
            Invoke("ForgeHeroInit", 2.2f);
            menu.HideFragments();
            WaitingManager.getInstance().UIWaiting(false);
        }

        void ForgeHeroInit()
        {
            WaitingManager.getInstance().StopUIWaiting();
            // needRefresh makes Update rebuild the slots and stats, while initData redraws
            // everything else under the NORMAL mode set just after it.
            needRefresh = true;
            showMode = HeroListMode.NORMAL;
            menu.SetMode(showMode);
            initData();
        }

        /// <summary>
        /// Handles HeroUpgradeRank. It plays a sound, switches the model to its cheer state with
        /// the new hero applied, updates the rank text and image, and plays a rank effect that
        /// removes itself through its DelayedDestroyController callback.
        /// </summary>
        [COTK.Observer(COTK.NotifyType.HeroUpgradeRank)]
        public void onPromotionDone(GameEvent evt)
        {
            if (!isOpened) return;
            AudioManager.getInstance().PlaySound(model.AudioConstants.SOUND_HEROPROMOTION, false);

            WaitingManager.getInstance().StopConnecting();
            if (heroTrans != null)
            {
                heroTrans.GetComponentInChildren<UIHeroDetail>().ForceChangeState(BattleUnitState.CHEER);
                heroTrans.GetComponentInChildren<UIHeroDetail>().ApplyUI(this.heroContainer.Hero);
            }
            needRefresh = true;
            this.menu.setRank(LanguageCache.Get("RANK_" + heroContainer.Hero.Rank));
            this.menu.setRankImg(heroContainer.Hero.Rank);
            efxPromotion = (GameObject)Instantiate(Resources.Load("FX/renwu-shengjie"));
            efxPromotion.transform.parent = heroPos.transform.GetChild(0);
            efxPromotion.transform.localPosition = Vector3.zero;
            DelayedDestroyController effectControllerScript = efxPromotion.GetComponent<DelayedDestroyController>();
            effectControllerScript.SetOnDestory(new System.Action(PlayEfxCallBack));

            // Items listed in oldHero's rank-equip data for the hero's current rank are queued and
            // shown as floating labels one at a time. oldHero is set by onPromotionClick, so this
            // handler expects a promotion started from this panel.
            rankItems.Clear();
            List<RankEquip> oldRankEquip = oldHero.Hero.Data.RankEquipList.FindAll(r => r.Rank == heroContainer.Hero.Rank);
            if (oldRankEquip.Count > 0)
            {
                foreach (RankEquip item in oldRankEquip)
                {
                    Item newitem = ItemHelper.createItem(item.ItemID, 1);
                    rankItems.Add(newitem);
                }
                laterShowEquipLabel();
            }

            WaitingManager.getInstance().UIWaiting(false);

            // The comparison popup opens 2 s later, after the effect and labels have started.
            Invoke("showPopHeroPromotionManager", 2.0f);

        }

        /// <summary>
        /// rankItems is a queue of items still waiting to show their attribute label;
        /// laterShowEquipLabel drains it from the front.
        /// </summary>
        private List<Item> rankItems = new List<Item>();

        /// <summary>
        /// Shows the first queued item's label, removes it, and calls itself again after 0.2 s
        /// until the queue is empty. Three items get their labels at 0, 0.2 and 0.4 s.
        /// </summary>
        private void laterShowEquipLabel()
        {
            if (rankItems.Count <= 0) return;
            Item item = rankItems[0];
            showEquipAddLabel(item);
            rankItems.RemoveAt(0);
            Invoke("laterShowEquipLabel", 0.2f);
        }

        private void showPopHeroPromotionManager()
        {
            // The popup receives the old and new containers in that order. The waiting overlay is
            // stopped 2 s later by stopWaiting.
            List<object> listArgs = new List<object>();
            listArgs.Add(oldHero);
            listArgs.Add(heroContainer);
            popPromMgr = (PopHeroPromotionManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopHeroPromotionControl", listArgs, false, false);
            Invoke("stopWaiting", 2);
        }

        private void stopWaiting()
        {
            WaitingManager.getInstance().StopUIWaiting();
        }


        private void PlayEfxCallBack()
        {
            // Called by the effect's controller when it is about to be destroyed. Calling Destroy
            // again on an effect already being destroyed does nothing more.
            if (efxPromotion != null)
            {
                Destroy(efxPromotion);
            }
        }

        /// <summary>
        /// Called when the asynchronously loaded model is ready. The model's parent, not the model
        /// itself, is moved under heroPos, centred, turned 165 degrees about the Y axis and given
        /// unit scale. Nothing is moved when heroPos is already gone.
        /// </summary>
        private void onLoadHeroFinish(GameObject obj)
        {
            WaitingManager.getInstance().StopUIWaiting();
            if (obj != null && heroPos != null)
            {
                obj.transform.parent.parent = heroPos.transform;
                obj.transform.parent.localPosition = Vector3.zero;
                obj.transform.parent.localRotation = Quaternion.AngleAxis(165, new Vector3(0, 1, 0));
                obj.transform.parent.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// cacheItems lists the pooled icon objects taken in initItemGroup. freeCache returns them
        /// to the pool before every rebuild and in closeMenu.
        /// </summary>
        private List<GameObject> cacheItems = new List<GameObject>();
        /// <summary>
        /// Each icon's click listener is cleared before the icon goes back to the pool, so a reused
        /// icon cannot call back into this panel.
        /// </summary>
        private void freeCache()
        {
            foreach (GameObject obj in cacheItems)
            {
                if (obj != null)
                {
                    obj.GetComponent<EquipItemComponent>().setClickListener(null);
                    ComponentCache.GetInstance().Pool<EquipItemComponent>(obj);
                }
            }

            cacheItems.Clear();
        }

        private void initItemGroup()
        {
            // Rebuilds the six equipment slots, with keys 0 to 5 for slot types 1 to 6, and then
            // sets up the promotion, evolution, merge and break buttons. Nothing changes without a
            // menu and a hero container.
            if (menu != null && this.heroContainer != null)
            {
                this.ItemBarStatus.Clear();

                freeCache();

                // In display-only mode every slot is recorded and drawn empty, and the method
                // returns before any button state is set.
                if (isOnlyDisplay)
                {
                    for (int i = 1; i <= 6; ++i)
                    {
                        ItemSlotStatus item = new ItemSlotStatus(null, ITEMSTATUS_NONE);
                        menu.UpdateEquipBtnTable(i - 1, ITEMSTATUS_NONE, null);
                        this.ItemBarStatus.Add(i - 1, item);
                    }
                    return;
                }

                List<ItemSource> itemSlotList = ItemHelper.GetEquipList(heroContainer.Hero, heroContainer.Hero.Rank);
                List<Item> equipList = heroContainer.Hero.EquipList;
                for (int i = 1; i <= 6; ++i)
                {
                    // A slot counts as equipped when an item in the hero's equip list has a
                    // SlotType equal to i.
                    Item equipedItem = equipList.Find(it => (int)it.Data.SlotType == i);
                    if (equipedItem != null)
                    {
                        GameObject itemObject = ComponentCache.GetInstance().Take<EquipItemComponent>(window, string.Empty).gameObject;
                        cacheItems.Add(itemObject);

                        EquipItemComponent itemCom = ((EquipItemComponent)itemObject.GetComponent<EquipItemComponent>());

                        itemCom.setEquipItem(equipedItem, UI_LAYER);

                        itemCom.setLabel(string.Empty, Color.white);
                        itemCom.setNameLabel(string.Empty, Color.white);

                        // Equipped icons take clicks through onEquipedClick, while their
                        // ItemBarStatus entry keeps no item.
                        itemCom.setClickListener(onEquipedClick);
                        itemCom.background.gameObject.SetActive(true);

                        menu.UpdateEquipBtnTable(i - 1, ITEMSTATUS_EQUIPED, itemObject);
                        ItemSlotStatus item = new ItemSlotStatus(null, ITEMSTATUS_EQUIPED);
                        this.ItemBarStatus.Add(i - 1, item);
                    }
                    else
                    {
                        // Unequipped slots look up the item required at the hero's rank for this
                        // slot type; when there is none, the slot is empty.
                        ItemSource nextSlot = itemSlotList.Find(it => (int)it.SlotType == i);

                        if (nextSlot == null)
                        {
                            menu.UpdateEquipBtnTable(i - 1, ITEMSTATUS_NONE, null);
                            ItemSlotStatus item = new ItemSlotStatus(null, ITEMSTATUS_NONE);
                            this.ItemBarStatus.Add(i - 1, item);
                        }
                        else
                        {
                            // The gamer's own item is preferred. If none is found, a zero-count
                            // item is created so the icon still shows what is needed.
                            Item item = ItemHelper.getItem(LocalCache.Gamer, nextSlot.ItemID);
                            if (item == null)
                            {
                                item = ItemHelper.createItem(nextSlot.ItemID, 0);
                            }

                            GameObject itemObject = ComponentCache.GetInstance().Take<EquipItemComponent>(window, string.Empty).gameObject;
                            cacheItems.Add(itemObject);

                            EquipItemComponent itemCom = ((EquipItemComponent)itemObject.GetComponent<EquipItemComponent>());

                            itemCom.setEquipItem(item, UI_LAYER);

                            itemCom.setLabel(string.Empty, Color.white);
                            itemCom.setNameLabel(string.Empty, Color.white);

                            itemCom.collider.enabled = false;
                            itemCom.background.gameObject.SetActive(false);
                            itemCom.setGrey(true);
                            // With none owned, the slot records FORGE. Its button shows
                            // FORGE_LEVEL when the item's required level is above the gamer's,
                            // FORGE when it can be forged, and FORGE_NO when CheckForgeEquipment
                            // is false. Owned items record HAVE and show HAVE_LEVEL or HAVE by the
                            // same level test; an owned item needing level 30 for a level 25 gamer
                            // shows HAVE_LEVEL but stores HAVE.
                            if (item.Number <= 0)
                            {
                                if (ItemHelper.CheckForgeEquipment(item))
                                {
                                    if (item.Data.RequireLevel > LocalCache.Gamer.Level)
                                    {
                                        menu.UpdateEquipBtnTable(i - 1, ITEMSTATUS_FORGE_LEVEL, itemObject);
                                    }
                                    else
                                    {
                                        menu.UpdateEquipBtnTable(i - 1, ITEMSTATUS_FORGE, itemObject);
                                    }
                                }
                                else
                                {
                                    menu.UpdateEquipBtnTable(i - 1, ITEMSTATUS_FORGE_NO, itemObject);
                                }
                                ItemSlotStatus itemSlot = new ItemSlotStatus(item, ITEMSTATUS_FORGE);
                                this.ItemBarStatus.Add(i - 1, itemSlot);
                            }
                            else
                            {
                                if (item.Data.RequireLevel > LocalCache.Gamer.Level)
                                {
                                    menu.UpdateEquipBtnTable(i - 1, ITEMSTATUS_HAVE_LEVEL, itemObject);
                                }
                                else
                                {
                                    menu.UpdateEquipBtnTable(i - 1, ITEMSTATUS_HAVE, itemObject);
                                }
                                ItemSlotStatus itemSlot = new ItemSlotStatus(item, ITEMSTATUS_HAVE);
                                this.ItemBarStatus.Add(i - 1, itemSlot);
                            }
                        }
                    }
                }

                List<RankEquip> rankEquips = heroContainer.Hero.Data.RankEquipList.FindAll(r => r.Rank == heroContainer.Hero.Rank);
                // Promotion is live when the equipment count reaches the rank-equip count for the
                // current rank, that count is above zero, and the rank is below the maximum for
                // star and gamer level. These are the same tests onPromotionClick makes.
                if (heroContainer.Hero.EquipList.Count >= rankEquips.Count && rankEquips.Count > 0 && heroContainer.Hero.Rank < CYMEZO.Game.Calculation.Instance().GetHeroMaxRank(heroContainer.Hero.Data.StarLevel, LocalCache.Gamer.Level))
                {
                    // 將「能對此英雄進行升階」的指示傳出。
                    model.GameManager.getInstance().introductionManager.UpdateIntro(COTK.IntroImpl.IntroductionConstants.ON_PROMOTION); 
                    menu.btnPromotion.collider.enabled = true;
                    menu.registPromotionClick(onPromotionClick);
                    NGUItools.SpriteChangeToColor(menu.btnPromotion, Color.white);
                }
                else
                {
                    // Otherwise the button still takes clicks, but the handler only explains why:
                    // missing equipment first, then maximum rank. The lambda captures rankEquips
                    // from this rebuild. When no rank equips are listed and the rank is below the
                    // maximum, a click does nothing.
                    menu.btnPromotion.collider.enabled = true;
                    menu.registPromotionClick((arg) =>
                        {
                            if (heroContainer.Hero.EquipList.Count < rankEquips.Count && rankEquips.Count > 0)
                            {
                                MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_ATTENTION,
                                    LanguageCache.Get("TXT_INFO_WAINING_PROMOTION_DESC"),
                                    model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO);
                            }
                            else if (heroContainer.Hero.Rank >= CYMEZO.Game.Calculation.Instance().GetHeroMaxRank(heroContainer.Hero.Data.StarLevel, LocalCache.Gamer.Level))
                            {
                                MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_ATTENTION,
                                    LanguageCache.Get("TXT_INFO_WAINING_PROMOTION_MAX"),
                                    model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO);
                            }
                            return;
                        });
                    NGUItools.SpriteChangeToGrey(menu.btnPromotion, false);
                }

                // Evolution is offered only when the hero data names an evolution target (EvolveID
                // above 0).
                if (heroContainer.Hero.Data.EvolveID > 0)
                {
                    menu.btnEvo.collider.enabled = true;
                    NGUItools.SpriteChangeToColor(menu.btnEvo, Color.white);
                }
                else
                {
                    menu.btnEvo.collider.enabled = false;
                    NGUItools.SpriteChangeToGrey(menu.btnEvo, false);
                }

                // Level merging is offered only while the hero is below its maximum level for its
                // power level.
                if (heroContainer.Hero.Level < CYMEZO.Game.Calculation.Instance().GetHeroMaxLevel(heroContainer.Hero.HeroID, heroContainer.Hero.HeroID, heroContainer.Hero.PowerLevel))
                {
                    menu.btnMerge.collider.enabled = true;
                    NGUItools.SpriteChangeToColor(menu.btnMerge, Color.white);
                }
                else
                {
                    menu.btnMerge.collider.enabled = false;
                    NGUItools.SpriteChangeToGrey(menu.btnMerge, false);
                }
                // Only Normal heroes at gamer level 25 or more are judged, with the same star and
                // power caps as onBreakClick, and breakable heroes also trigger the breakthrough
                // intro. Everyone else gets a grey button. Below level 25 its collider stays on so
                // a click shows the unlock tip; otherwise the collider is turned off.
                if (heroContainer.Hero.Data.Type == HeroType.Normal && LocalCache.Gamer.Level >= 25)
                {
                    int startLevel = heroContainer.Hero.Data.StarLevel;
                    int powerLevel = heroContainer.Hero.PowerLevel;

                    if (startLevel < 4 ||
                        (startLevel == 4 && powerLevel >= 2) ||
                        (startLevel == 5 && powerLevel >= 5))
                    {
                        NGUItools.SpriteChangeToGrey(menu.btnBreak, false);
                    }
                    else
                    {
                        NGUItools.SpriteChangeToColor(menu.btnBreak, Color.white);
                        // 卡劳迪亚教程，可进行突破的指示。
                        model.GameManager.getInstance().introductionManager.UpdateIntro(COTK.IntroImpl.IntroductionConstants.ON_BREAKABLE);
                    }
                }
                else
                {
					if(LocalCache.Gamer.Level < 25)
					    menu.btnBreak.collider.enabled = true;
					else
						menu.btnBreak.collider.enabled = false;
                    NGUItools.SpriteChangeToGrey(menu.btnBreak, false);
                }
            }
        }

        [COTK.Observer(COTK.NotifyType.ItemEquip)]
        public void EquipItemDone(GameEvent evt)
        {
            // The second event argument is the equipped item. Its attributes float up as a label,
            // and needRefresh redraws the slots and stats on the next frame.
            if (!isOpened) return;
            WaitingManager.getInstance().StopConnecting();
            needRefresh = true;
            Item item = (Item)evt.getArgs()[1];
            showEquipAddLabel(item);
        }

        /// <summary>
        /// labelEffectList keeps every floating label created by showEquipAddLabel, so destory can
        /// remove the ones still on screen.
        /// </summary>
        List<efx.PopLabelEffect> labelEffectList = new List<efx.PopLabelEffect>();

        /// <summary>
        /// Builds one line per attribute of the item: the localized type name, then " +" for
        /// positive values or a space otherwise, the value, and "%" for percentage types. A
        /// percentage value of 12 gives "name +12%", and a flat value of -3 gives "name -3". The
        /// green label pops at menu.NumPosition with depth 25.
        /// </summary>
        private void showEquipAddLabel(Item item)
        {
            Models.DepthRecorder dr = new Models.DepthRecorder();
            dr.depth = 25;
            string content = string.Empty;
            List<AttributeValue> attrlist = item.Data.AttributeTable;
            string str = string.Empty;
            foreach (AttributeValue attrv in attrlist)
            {
                str += LanguageCache.Get(attrv.Type.ToString());
                string units = string.Empty;
                string sign = " ";
                float addValue = attrv.Value;
                if (ItemHelper.isEquipPropPecentValue(attrv.Type))
                {
                    units = "%";
                }
                if (attrv.Value > 0)
                {
                    sign = " +";
                }
                str += (sign + addValue + units + "\n");
            }


            efx.PopLabelEffect label = new efx.PopLabelEffect(efx.PopLabelEffect.POP_STYLE.ATTR_RISE, str, menu.NumPosition.transform, Vector3.zero, dr, null, Color.green, menu.NumPosition.layer, menu.NumPosition.transform);
            labelEffectList.Add(label);
        }

        public void HeroEvoFinish(object arg)
        {
            // Only heroContainer is replaced; the views are redrawn when the panel is next built
            // or refreshed.
            Hero newHero = (Hero)arg;
            heroContainer = HeroHelper.GetHero(LocalCache.Gamer, newHero.UniqueID);
        }

        private void onNomalSkillClick(object arg)
        {
            // The tech merge window gets the container, the Normal skill type and the background.
            List<object> listArgs = new List<object>();
            listArgs.Add(heroContainer);
            listArgs.Add(SkillType.Normal);
            listArgs.Add(windowBG);
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/HeroTechMergeMenuControl", listArgs);
        }
        
        private void onMergeClick(object arg)
        {
            // Scans the item source list in order for the first item tied to this hero's id that
            // is not a hero fragment, and sends one forge request for it. If nothing matches, no
            // request is sent and no indicator starts.
            foreach (ItemSource itemSource in SourceCache<ItemSource>.GetSourceList())
            {
                if (itemSource.HeroID == heroContainer.Hero.HeroID && itemSource.Type != ItemType.HeroFragment)
                {
                    WaitingManager.getInstance().StartConnecting();
                    Item item = new Item(itemSource.ItemID, 1);
                    DataSender.ForgeItem(item);
                    break;
                }
            }
        }

        private void onListSet(object arg)
        {
            // arg is the row index as a string, and the matching fromList entry leads to its
            // campaign. A null arg is ignored, and the index must lie within fromList.
            if (arg == null)
            {
                return;
            }
            int i = int.Parse((string)arg);

            if (heroContainer != null)
            {
                HeroHelper.GotoCampaignByCampaignSource(fromList[i], windowBG);
            }
        }

        private void onListClose(object arg)
        {

        }

        private void onViewSource(object arg)
        {
            if (heroContainer != null)
            {
                // fromList is reloaded before the popup opens, so onListSet indexes the same list
                // the popup shows.
                fromList = HeroHelper.GetHeroFragementFromStringList(heroContainer.Hero.HeroID);
                List<object> listArgs = new List<object>();
                listArgs.Add(new OnEvent(onListSet));
                listArgs.Add(new OnEvent(onListClose));
                listArgs.Add(fromList);
                listArgs.Add(heroContainer);
                listArgs.Add(false);
                MainUIManager.getInstence().createPopWindows("prefabs/menuControl/PopMainHeroFromListControl", listArgs, false, false);
            }
        }
    }
}
