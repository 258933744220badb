/*
 * Runs the hero breakthrough screen. It shows placeholder slots for the material heroes the
 * breakthrough needs, lets the player pick them in a separate list window, previews the resulting
 * level and cost, and sends the request. open takes a hero and an optional background and loads
 * the hero head prefab ahead of the panel, then onInstantiated builds the slots through initData
 * and initBG. onMatClick pushes the list window with the shared matList and the current
 * requirement, and initMat and updateMatInfo redraw the chosen heroes and the preview from
 * matList.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using utils;
using model;
using model.hero;
using CYMEZO.Game;
using CYMEZO.UIData;
using COTK;
using COTK.Controllers;
using ui;

namespace view.ui
{
    public class HeroBreakThroughMenuManager : HeroMergeMenuManager
    {
        protected const string UI_PREFAB = "UIHeroBreakThroughPanel";

        protected UIHeroBrkMenu menu;

        /// <summary>
        /// Money cost last computed by updateMatInfo. doBreakThrough checks it again just before
        /// sending.
        /// </summary>
        int resFeed;
        /// <summary>
        /// The single material entry picked by initBG. Its Number sets how many slots are shown and
        /// how many heroes confirm requires, and it is passed on to the material list window.
        /// </summary>
        CYMEZO.Game.PowerUpMaterial mat;

        #region method
        // @param arg 多个参数的时候会是一个List<object>
        public override void open(object arg)
        {
            ClientNotifier.Instance().Bind(this);

            GameObject bg = null;
            if (arg != null)
            {
                List<System.Object> param = (List<System.Object>)arg; // heroContainer; UI_FullBG

                if (param[0] != null) this.heroContainer = (HeroContainer)param[0];
                if (param[1] != null) bg = (GameObject)param[1];
            }

            windowBG = bg;
            if (windowBG == null)
            {
                // The hero heads come first: onInstantiated lays the material slots out of them.
                UIManager.getInstance().openUI(new string[] { HEROITEM_PREFAB, UI_PREFAB, BG_PREFAB }, onOpenCompleted,
                    new OnInstantiateOver[] { onHeroItemInstantiated, onInstantiated, onBgInstantiated }, anchor, true);
            }
            else
            {
                isHasBG = true;
                onBgInstantiated(windowBG);
                UIManager.getInstance().openUI(new string[] { HEROITEM_PREFAB, UI_PREFAB }, onOpenCompleted, 
                    new OnInstantiateOver[] { onHeroItemInstantiated, onInstantiated }, anchor, true);
            }
        }

        protected override void onInstantiated(GameObject window)
        {
            this.window = window;
            if (this.window != null)
            {
                menu = this.window.GetComponent<UIHeroBrkMenu>(); // menu
                awe = menu;
                initData();
                // While no material is chosen, initPlus gets null as the current hero and the
                // selected hero as the target.
                if (matList == null || matList.Count == 0)
                    initPlus(null, heroContainer);

                menu.registHeroClick(this.onHeroClick);
                menu.registMatClick(this.onMatClick);
                menu.registConfirmClick(this.onConfirmClick);
                menu.registSkipClick(this.onSkipClick);
                menu.registBackClick(((NUIManager)this).close);

                menu.showAuto(false);

                MenuLoaded = true;
            }
        }

        /// <summary>
        /// Rebuilds the panel only when a background is known. The hero model, if present, is moved
        /// back to HERO_TARGET_POS either way.
        /// </summary>
        public override void reopen(object arg)
        {
            if (windowBG != null)
            {
                onBgInstantiated(windowBG);
                UIManager.getInstance().openUI(new string[] { HEROITEM_PREFAB, UI_PREFAB }, onOpenCompleted, 
                    new OnInstantiateOver[] { onHeroItemInstantiated, onInstantiated }, anchor, true);
            }           
            if(heroPos != null) heroPos.transform.localPosition = HERO_TARGET_POS;
        }

        /// <summary>
        /// Runs the base teardown first, then has the panel reset its background slots.
        /// </summary>
        public override void destory(object arg)
        {
            base.destory(arg);
            menu.resetBG();
        }

        private void onOpenCompleted(GameObject go)
        {
        }

        /// <summary>
        /// Runs the inherited setup and then initBG, so the material slots exist before
        /// onInstantiated continues.
        /// </summary>
        protected override void initData()
        {
            base.initData();
            initBG();
        }

        protected void initBG()
        {
            // A hero at or above its max power level gets no slots. The material area is hidden
            // and the title shows the max power level text.
            if (heroContainer.Hero.PowerLevel >= Calculation.Instance().GetHeroMaxPowerLevel(heroContainer.Hero))
            {
                menu.matRoot.gameObject.SetActive(false);
                menu.title.text = TxtConstants.TXT_MAXPOWERLEVEL;
            }
            else
            {
                List<GameObject> matObjs = new List<GameObject>();
                // Selects the material entries whose RequireLevel equals the hero's current
                // MaxLevel.
                List<PowerUpMaterial> li = heroContainer.Hero.Data.PowerUpMaterialList.FindAll(delegate(PowerUpMaterial m)
                {
                    return m.RequireLevel == heroContainer.Hero.MaxLevel;
                });
                // Exactly one entry must match. With none or several, an error is logged, no slots
                // are built and mat keeps its earlier value.
                if (li.Count == 1)
                {
                    mat = li[0];
                    // Builds one greyed placeholder per required hero: a Number of 3 gives three
                    // copies of the required hero's head. Each copy has its collider off so it
                    // ignores taps, and its level label hidden.
                    for (var i = 0; i < mat.Number; i++)
                    {
                        GameObject obj = Instantiate(heroItems[0]) as GameObject;
                        if (obj != null)
                        {
                            obj.collider.enabled = false;
                            HeroHeadComponent hhc = obj.GetComponent<HeroHeadComponent>();
                            HeroContainer hbc = HeroUtils.convertToHeroContainer(mat.HeroID, 0, 0, null, 0);
                            hhc.setHero(hbc);
                            hhc.levelInfo.gameObject.SetActive(false);
                            hhc.nameInfo.GetComponent<UILabel>().text = hbc.Hero.Data.Name;
                            // Depths 6, 7 and 8 stack the background, icon and name, so the name
                            // draws on top.
                            hhc.nameInfo.GetComponent<UILabel>().depth = 8;
                            hhc.background.GetComponent<UISprite>().depth = 6;
                            hhc.headIcon.GetComponent<UISprite>().depth = 7;

                            hhc.setGrey(true);
                            matObjs.Add(obj);
                        }
                    }
                    menu.initBG(matObjs);
                }
                else
                {
                    Debug.LogError("PowerUpMaterial not 1");
                }
            }
        }

        /// <summary>
        /// Formats the level gain against a fixed +10, so 3 becomes "+3/+10". A negative value
        /// clears the label.
        /// </summary>
        protected override void setLvPlus(int lvPlus)
        {
            string s = string.Empty;
            if (lvPlus >= 0)
            {
                s = "+" + lvPlus;
                s += "/" + "+10";
            }
            menu.setHeroLvPlus(s);
        }

        protected override void onConfirmClick(System.Object arg)
        {
            if (heroContainer != null)
            {
                // 已经达到最大突破
                if ((heroContainer.Hero.PowerLevel == 2 && heroContainer.Hero.Data.StarLevel == 4) ||
                    (heroContainer.Hero.PowerLevel == 5 && heroContainer.Hero.Data.StarLevel == 5))
                {
                    // The max check uses fixed pairs, power level 2 for 4-star heroes and 5 for
                    // 5-star heroes, and it stops with a message before any material check.
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_TRUEBRK, TxtConstants.TXT_MAXPOWERLEVEL, TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                    return;
                }

                if (this.matList.Count > 0)
                {
                    // Checks run in this order: no materials, fewer materials than mat.Number,
                    // then money, then level. Each failure shows its own message and returns.
                    if (this.matList.Count < mat.Number)
                    {
                        MessageBoxManager.getInstance().Choose(TxtConstants.TXT_TRUEBRK, TxtConstants.TXT_MOREBRKMAT, TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                        return;
                    }

                    // Joins the material unique IDs with semicolons, so two heroes give "id1;id2".
                    // This string and the hero's own ID form the two-item array that
                    // doBreakThrough unpacks.
                    bool first = true;
                    string a = string.Empty;
                    foreach (HeroContainer h in matList)
                    {
                        if (first)
                        {
                            a = string.Empty + h.Hero.UniqueID;
                            first = false;
                        }
                        else
                        {
                            a = a + ";" + h.Hero.UniqueID;
                        }
                    }

                    System.Object[] cmtHero = new System.Object[2];
                    cmtHero[0] = a;
                    cmtHero[1] = heroContainer.Hero.UniqueID;

                    List<CYMEZO.Game.Hero> mats = (from h in matList select h.Hero).ToList();
                    int descMoney = Calculation.Instance().GetHeroPowerUpCost(heroContainer.Hero);
                    // When money is short, this method goes no further.
                    if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(descMoney, GameValueType.Money, true))
                    {
                        // A hero already at Mob.MaxLevel plus 10 is refused. With a MaxLevel of
                        // 50, level 60 or higher is blocked.
                        if (heroContainer.Hero.Level >= (heroContainer.Hero.Mob.MaxLevel + 10))
                        {
                            MessageBoxManager.getInstance().Choose(TxtConstants.TXT_TRUEBRK, TxtConstants.TXT_HEROLVMAXEAT, TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                            return;
                        }
                        // The dialog is given doBreakThrough as its callback and cmtHero as its
                        // argument.
                        MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_BRKTHROUGHWARNING,
                        TxtConstants.TXT_CONFIRM, string.Empty, this.doBreakThrough, null, cmtHero, 0, null, null);
                    }
                }
                else
                {
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_TRUEBRK, TxtConstants.TXT_PLEASECHOOSEBRKMAT, TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);                
                }
            }
            else
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_TRUEBRK, TxtConstants.TXT_PLEASECHOOSEBRKHERO, TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);                
            }
        }

        protected void doBreakThrough(System.Object[] hobj)
        {
            // Rechecks money against resFeed, the cost stored by updateMatInfo, before anything is
            // sent.
            if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(resFeed, GameValueType.Money, true))
            {
                return;
            }
            // Stores a clone of the hero in srcHero, taken before the request goes out.
            HeroContainer hc = new HeroContainer(HeroHelper.GetHeroClone(heroContainer.Hero));
            srcHero = hc;

            String str = (String)hobj[0];
            // The second slot must hold a boxed Guid, because the unboxing cast throws otherwise.
            System.Guid gui = (System.Guid)hobj[1];
            // 绑定强化通知
            ClientNotifier.Instance().Bind(this);
            WaitingManager.getInstance().StartConnecting();
            // Shows the waiting indicator, then sends the joined material IDs with the hero's ID.
            // updateList is registered for HeroBrk notifications through its Observer attribute.
            DataSender.BrkHero(str, gui);
            return;
        }


        [Observer(NotifyType.HeroBrk)]
        public override void updateList(GameEvent evt)
        {
            base.updateList(evt);
        }
        #endregion

        #region dataView
        /// <summary>
        /// Draws one head per selected material hero from heroItems[0], with taps disabled and the
        /// icon at depth 11, and hands them to the panel's group display. Nothing happens unless
        /// both matList and menu exist.
        /// </summary>
        protected override void initMat()
        {
            if (matList != null && menu != null)
            {
                List<GameObject> matObjs = new List<GameObject>();
                foreach (HeroContainer h in matList)
                {
                    int id = h.Hero.Data.HeroID;
                    int idx = 0;
                    GameObject obj = Instantiate(heroItems[idx]) as GameObject;
                    if (obj != null)
                    {
                        obj.collider.enabled = false;
                        HeroHeadComponent hhc = obj.GetComponent<HeroHeadComponent>();
                        hhc.setHero(h);
                        hhc.headIcon.GetComponent<UISprite>().depth = 11;
                        matObjs.Add(obj);
                    }
                }
                menu.updateGroup(matObjs);
            }
        }

        protected override void updateMatInfo()
        {
            if (matList != null && matList.Count > 0 && menu != null)
            {
                List<CYMEZO.Game.Hero> mats = (from h in matList select h.Hero).ToList();
                // In the preview, a temporary hero with the same ID, rank and a copy of the equip
                // list receives the merge experience from the selected heroes. getHeroBreakLevel
                // turns the summed experience into a level: with Exp 1000 and gainExp 500 it is
                // asked for the level at 1500, and the copy ends with Exp 1500.
                resFeed = Calculation.Instance().GetHeroPowerUpCost(heroContainer.Hero);
                int gainExp = Calculation.Instance().GetHeroMergeExp(mats);
                HeroContainer tempSrcHero = HeroUtils.convertToHeroContainer(heroContainer.Hero.Data.HeroID,
                    heroContainer.Hero.Exp, 0, null, 0);
                tempSrcHero.Hero.Rank = heroContainer.Hero.Rank;
                    tempSrcHero.Hero.EquipList = heroContainer.Hero.EquipList.ToList();
                int tempLv = HeroUtils.getHeroBreakLevel(heroContainer.Hero.Exp + gainExp, tempSrcHero);
                tempSrcHero.Hero.Level = tempLv;
                tempSrcHero.Hero.Exp += gainExp;
                // initPlus compares the real hero against the preview copy.
                initPlus(heroContainer, tempSrcHero);

                menu.setTotalCost(resFeed);
                menu.setGainExp(gainExp + string.Empty);
                totalCost = resFeed;
                totalExp = gainExp;
            }
            else
            {
                // With no materials, the preview is cleared and the panel shows zero cost and zero
                // experience.
                initPlus(null, null);
                menu.setTotalCost(0);
                menu.setGainExp(0 + string.Empty);
            }
        }

        #endregion

        protected override void onMatClick(System.Object arg)
        {
            if (heroContainer == null)
            {
                return;
            }
            // The five slots follow the order HeroBreakThroughListManager.openList unpacks: hero,
            // material list, selection callback, background and requirement. matList is passed by
            // reference, so selections made in that window change this same list.
            object[] param = new object[5]{heroContainer,matList, 
            new OnEvent(onMatSelectClick), windowBG, mat};
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroBreakThroughListControl", param);

        }
    }
}
