/*
 * Runs a panel where one hero's skill of a chosen type is upgraded by using other heroes as
 * material. open loads the panel, background and head-icon prefabs; each instantiate callback sets
 * its own loaded flag, and Update redraws the material icons and the cost and exp labels only once
 * all three flags and needRefrsh are set. Auto-select, removing a slot or choosing from a pushed
 * list window replace matList and set needRefrsh. Confirming checks money and warnings, then sends
 * the upgrade request. The HeroUpgradeSkill observer plays a result effect, after which Update
 * steps an exp-bar animation on a deep clone of the pre-upgrade skill until it reaches the new
 * exp.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using COTK.Controllers;
using COTK.Utils;
using modelFactory;
using COTK;
using ui;
using utils;
using model;
using model.hero;
using COTK.Helpers;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;

namespace view.ui
{
    public class HeroTechMergeMenuManager : NUIManager
    {
        /// <summary>
        /// Prefab names handed to openUI; their order in each array matches the order of the
        /// instantiate callbacks passed with them.
        /// </summary>
        protected const string UI_PREFAB = "UIHeroMergePanel";
        protected const string BG_PREFAB = "UIFullBG";
        protected const string HEROITEM_PREFAB = "heroHeadPrefab";
        /// <summary>
        /// Layer given to the hero model root and to the model built by createHero.
        /// </summary>
        protected const int UI_LAYER = 10;
        /// <summary>
        /// Local position of the hero model root, set when it is created and restored by reopen
        /// after hide has moved it to y 3000.
        /// </summary>
        protected static readonly Vector3 HERO_TARGET_POS = new Vector3(-0.54f, -0.63f, 1f);

        protected HeroHeadPrefab heroList;
        protected UIHeroMergeMenu menu;
        protected GameObject window;
        protected GameObject windowBG;

        /// <summary>
        /// These three flags gate the redraw in Update; hide clears only MenuLoaded, so a redraw
        /// waits for the panel to load again.
        /// </summary>
        protected bool MenuLoaded = false;
        protected bool BGLoaded = false;
        protected bool HeadLoaded = false;

        protected HeroContainer heroContainer;

        protected GameObject[] heroItems;
        protected GameObject playerHead;

        /// <summary>
        /// Set by every material change and by onInstantiated; Update clears it after redrawing.
        /// </summary>
        protected bool needRefrsh = false;

        /// <summary>
        /// Heroes chosen as material; slot order matters because onMatClick removes by slot index.
        /// </summary>
        protected List<model.hero.HeroContainer> matList = new List<model.hero.HeroContainer>();

        protected GameObject heroPos;

        /// <summary>
        /// Per-frame decrements for the exp animation and the cost label, recomputed in
        /// heroUpgradeSkill from the server reply.
        /// </summary>
        protected int expStep = 10;
        protected int costStep = 10;

        protected bool isAnimOn = false;
        protected AudioSource expLevelSound;
        protected AudioSource expLevelUpSound;
        protected GameObject efx;
        protected GameObject ExpEfx;
        /// <summary>
        /// Last cost and exp shown by updateMatInfo; the animation counts both down toward zero.
        /// </summary>
        protected int totalCost = 0;
        protected int totalExp = 0;

        /// <summary>
        /// skill is the hero's current skill; srcSkill is a deep clone taken just before sending,
        /// and the animation advances that clone; srcLevel is the clone's level at reply time and
        /// targetExp the exp where the animation stops.
        /// </summary>
        protected MobSkill skill;
        protected MobSkill srcSkill;
        protected int srcLevel;
        protected int targetExp;

        private SkillType skillType;

        private GameObject successEfx;

        void Update()
        {
            if (this.needRefrsh && this.MenuLoaded && this.BGLoaded && this.HeadLoaded)
            {
                this.needRefrsh = false;
                this.initMat();
                this.updateMatInfo();
            }

            // One animation step runs per frame while isAnimOn is set.
            if (this.isAnimOn)
            {
                this.onLevelUpAnim();
            }
        }

        void onOpenCompleted(GameObject go)
        {

        }

        /// <summary>
        /// initData runs before the click handlers are registered, so the labels already show the
        /// skill when the panel becomes usable.
        /// </summary>
        protected virtual void onInstantiated(GameObject window)
        {
            this.window = window;
            if (this.window != null)
            {
                menu = this.window.GetComponent<UIHeroMergeMenu>();

                this.initData();

                if (this.matList == null || this.matList.Count == 0)
                {
                    // A negative old level makes initPlus clear the level-plus label.
                    this.initPlus(-1, 0);
                }

                menu.registMatClick(this.onMatClick);
                menu.registConfirmClick(this.onConfirmClick);
                menu.registBackClick(this.close);
                menu.registSelectClick(this.onAutoSelectClick);
                menu.registSkipClick(this.onSkipClick);

                menu.showAuto(false);

                NGUItools.ShowGameObject(menu.rootMergeRef, false);
                NGUItools.ShowGameObject(menu.rootSkillRef, true);

                this.MenuLoaded = true;

                // Makes the first Update after all three loads draw the icons and totals.
                this.needRefrsh = true;
            }
        }

        /// <summary>
        /// Pauses the main camera and hides the main menu bars; destory undoes both.
        /// </summary>
        protected void onBgInstantiated(GameObject windowBG)
        {
            this.windowBG = windowBG;
            if (this.windowBG != null)
            {
                UIFullBGMenu fullBgMenu = this.windowBG.GetComponent<UIFullBGMenu>();
                this.BGLoaded = true;

                GameManager.getInstance().pauseMainCamera();
                UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
                UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
            }
        }

        protected void onHeroItemInstantiated(GameObject heroItem)
        {
            if (heroItem != null)
            {
                this.heroList = heroItem.GetComponent<HeroHeadPrefab>();
                // heroItems holds the prefabs cloned by initMat for material icons.
                this.heroItems = this.heroList.atlasPrefab;

                this.HeadLoaded = true;
            }
        }

        private bool initHeroDone = false;

        /// <summary>
        /// Closing is ignored until the hero model has finished loading (onLoadHeroFinish sets the
        /// flag), or initData finds no model to load, so the close button does nothing while the
        /// model loads.
        /// </summary>
        public override void close(object arg)
        {
            if (!initHeroDone)
            {
                return;
            }

            base.close(arg);
        }

        /// <summary>
        /// arg is read as a list of at least three entries: the hero container, the skill type
        /// boxed as an int, and an optional background object.
        /// </summary>
        public override void open(object arg)
        {
            GameObject _windowBG = null;
            if (arg != null)
            {
                List<object> args = (List<object>)arg;
                if (args[0] != null)
                {
                    heroContainer = (model.hero.HeroContainer)args[0];
                }
                if (args[1] != null)
                {
                    // The boxed value is unboxed as int first, then converted to SkillType.
                    skillType = (SkillType)(int)args[1];
                }

                if (args[2] != null)
                {
                    _windowBG = (GameObject)args[2];
                }
            }

            this.windowBG = _windowBG;
            // Without a passed background, all three prefabs load. With one, isHasBG is set so
            // destory leaves that background open, and only the panel and head icons load.
            if (this.windowBG == null)
            {
                global::ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB, BG_PREFAB, HEROITEM_PREFAB }, onOpenCompleted,
                    new OnInstantiateOver[] { onInstantiated, onBgInstantiated, onHeroItemInstantiated },
                    anchor, true);
            }
            else
            {
                this.isHasBG = true;
                this.onBgInstantiated(this.windowBG);
                global::ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB, HEROITEM_PREFAB }, onOpenCompleted,
                    new OnInstantiateOver[] { onInstantiated, onHeroItemInstantiated }, anchor, true);
            }
        }
        /// <summary>
        /// Reloads the panel only when a background was kept, then brings the hero model back from
        /// where hide moved it.
        /// </summary>
        public override void reopen(System.Object arg)
        {
            if (windowBG != null)
            {
                onBgInstantiated(windowBG);
                global::ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB, HEROITEM_PREFAB }, onOpenCompleted,
                    new OnInstantiateOver[] { onInstantiated, onHeroItemInstantiated }, anchor, true);
            }

            if (heroPos != null)
            {
                this.heroPos.transform.localPosition = HERO_TARGET_POS;
            }
        }

        /// <summary>
        /// Stops the animation, removes every effect, the icons and the hero model, closes the
        /// panel and restores the camera and main bars before destroying this object.
        /// </summary>
        public override void destory(object arg)
        {
            isAnimOn = false;
            if (this.menu != null)
            {
                menu.showSkip(false);
            }

            if (this.efx != null)
            {
                GameObject.Destroy(this.efx);
            }

            if (ExpEfx != null)
            {
                GameObject.Destroy(ExpEfx);
            }

            if (successEfx != null)
            {
                GameObject.Destroy(successEfx);
            }

            if (heroList != null)
            {
                heroList.close();
            }

            if (this.heroPos != null)
            {
                GameObject.Destroy(this.heroPos);
            }

            if (this.menu != null)
            {
                menu.updateGroup(new List<GameObject>());
                menu.close();
            }

            // The background is closed only when this manager opened it itself, not when it was
            // passed in through open.
            if (!this.isHasBG && this.windowBG != null)
            {
                UIFullBGMenu fullBgMenu = this.windowBG.GetComponent<UIFullBGMenu>();
                fullBgMenu.close();
            }

            GameManager.getInstance().restoreMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
            UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);

            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// Closes the panel but keeps the hero model, moving it out of view, so reopen can place it
        /// back without reloading.
        /// </summary>
        public override void hide(object arg)
        {
            isAnimOn = false;
            if (this.menu != null)
            {
                menu.showSkip(false);
            }

            if (this.menu != null)
            {
                this.menu.close();
                this.menu = null;
                this.MenuLoaded = false;
            }

            if (this.heroList != null)
            {
                heroList.close();
            }

            if (this.efx != null)
            {
                GameObject.Destroy(this.efx);
            }

            if (ExpEfx != null)
            {
                GameObject.Destroy(ExpEfx);
            }

            if (heroPos != null)
            {
                this.heroPos.transform.localPosition = new Vector3(0, 3000, 0);
            }
        }

        /// <summary>
        /// Replaces the materials with the helper's automatic pick for the current hero and skill.
        /// </summary>
        protected virtual void onAutoSelectClick(object arg)
        {
            this.matList.Clear();
            this.matList = HeroHelper.GetAutoHeroSkillFeedList(this.heroContainer.Hero, this.skill);

            this.needRefrsh = true;
        }

        /// <summary>
        /// Checks for a hero, for materials and for enough money, then sends the merge at once or
        /// after a warning.
        /// </summary>
        protected virtual void onConfirmClick(object arg)
        {
            if (this.heroContainer != null)
            {
                if (this.matList.Count > 0)
                {
                    bool head = true;
                    String skillMateGuidStr = String.Empty;
                    // Joins the material UniqueIDs with semicolons; for materials A, B and C the
                    // string is "A;B;C".
                    foreach (model.hero.HeroContainer hc in this.matList)
                    {
                        if (head)
                        {
                            skillMateGuidStr = String.Empty + hc.Hero.UniqueID.ToString();
                            head = false;
                        }
                        else
                        {
                            skillMateGuidStr = skillMateGuidStr + ";" + hc.Hero.UniqueID.ToString();
                        }
                    }

                    // The material string and the target hero's id, handed to doMerge directly or
                    // through the warning box's confirm callback.
                    object[] hobj = new object[]{skillMateGuidStr ,this.heroContainer.Hero.UniqueID};

                    var mats = this.matList.Select(h => h.Hero).ToList();
                    int cost = Calculation.Instance().GetHeroUpgradeSkillCost(this.skill, mats.Count);
                    if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(cost, GameValueType.Money, true))
                    {
                        // Level is zero-based, so a skill at TotalLevel - 1 is already at its last
                        // level; only an info box is shown and nothing is sent.
                        if (skill.Level >= skill.Data.TotalLevel - 1)
                        {

                            MessageBoxManager.getInstance().Choose(
                                TxtConstants.TXT_TRUEEAT,
                                TxtConstants.TXT_HEROLVMAXEAT,
                                TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                        }
                        else if (mats.Find(h => h.Data.StarLevel >= 3 && h.Data.Type == HeroType.Hero) != null)
                        {
                            // Materials that include a hero of star level 3 or more with type Hero
                            // need confirmation, and doMerge runs only from the box.
                            MessageBoxManager.getInstance().Choose(
                                TxtConstants.TXT_ATTENTION,
                                TxtConstants.TXT_WANING_USERAREHERO,
                                TxtConstants.TXT_CONFIRM, string.Empty,
                                this.doMerge, null, hobj, 0, null, null);

                        }
                        else
                        {
                            doMerge(hobj);
                        }
                    }
                }
                else
                {
                    MessageBoxManager.getInstance().Choose(
                        TxtConstants.TXT_TRUEEAT,
                        TxtConstants.TXT_PLEASECHOOSEMERGEMAT,
                     TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
                }
            }
            else
            {
                MessageBoxManager.getInstance().Choose(
                    TxtConstants.TXT_TRUEEAT,
                    TxtConstants.TXT_PLEASECHOOSEMERGEHERO,
                 TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
            }
        }

        /// <summary>
        /// Clones the skill before sending so the animation can start from the old level and exp.
        /// Binding to ClientNotifier routes the reply to heroUpgradeSkill, which unbinds again.
        /// </summary>
        void doMerge(object[] hobj)
        {
            this.srcSkill = SerializationHelper.DeepClone(this.skill);

            var skillMaterialOids = (string)(hobj[0]);
            var guid = (System.Guid)(hobj[1]);

            ClientNotifier.Instance().Bind(this);
            WaitingManager.getInstance().StartConnecting();

            DataSender.UpgradeSkill(guid, this.skill.SkillID, skillMaterialOids);
        }

        /// <summary>
        /// arg is the slot index as a string. A filled slot removes its material; an index at or
        /// past the list length opens the selection window with onMatSelectClick as its callback.
        /// </summary>
        protected virtual void onMatClick(object arg)
        {
            if (this.heroContainer == null)
            {
                return;
            }

            if (arg == null)
            {
                return;
            }

            int index = int.Parse((string)arg);
            if (index < this.matList.Count)
            {
                this.matList.RemoveAt(index);
                this.needRefrsh = true;
            }
            else
            {
                object[] args = new object[] { this.heroContainer, this.matList, (OnEvent)this.onMatSelectClick,
                     this.windowBG, skill};

                MainUIManager.getInstence().pushWindows("prefabs/menuControl/HeroTechMergeListControl", args);
            }
        }

        /// <summary>
        /// Acts only when a different hero is chosen: it drops the old model, clears the materials
        /// and rebuilds the labels and model for the new hero.
        /// </summary>
        void onHeroSelectClick(object arg)
        {

            if (arg != null)
            {
                model.hero.HeroContainer tempHero = (model.hero.HeroContainer)arg;
                if (this.heroContainer != tempHero)
                {
                    GameObject.Destroy(this.heroPos); 
                    this.heroPos = null;

                    this.heroContainer = (model.hero.HeroContainer)arg;
                    this.matList.Clear();
                    this.initData();
                    this.needRefrsh = true;
                }
            }
        }

        protected void onMatSelectClick(object arg)
        {
            if (arg != null)
            {
                // Takes the list returned by the selection window in place of the current one.
                this.matList = (List<model.hero.HeroContainer>)arg;
                this.needRefrsh = true;
            }
        }

        /// <summary>
        /// Cost comes from the material count and exp from the material heroes. The predicted level
        /// uses the skill's exp plus that gain; for example current level 2 and predicted level 4
        /// shows "+2".
        /// </summary>
        protected virtual void updateMatInfo()
        {
            if (this.matList != null && this.matList.Count > 0 && this.menu != null)
            {
                var mats = this.matList.Select(h => h.Hero).ToList();
                int cost = Calculation.Instance().GetHeroUpgradeSkillCost(this.skill, this.matList.Count);
                int exp = Calculation.Instance().GetHeroUpgradeSkillExp(mats, this.skill.SkillID);
                initPlus(this.skill.Level, SkillHelper.GetMobSkillLevel(this.skill, exp + this.skill.Exp));

                menu.setTotalCost(cost);
                menu.setGainExp("" + exp);

                this.totalCost = cost;
                this.totalExp = exp;
            }
            else
            {
                // With no materials, initPlus(0, 0) gives a difference of zero, which clears the
                // label.
                this.initPlus(0, 0);
                menu.setTotalCost(0);
                menu.setGainExp("" + 0 );
            }
        }

        /// <summary>
        /// Builds one icon per material from the first head prefab and hands the whole set to the
        /// panel, which replaces the previous icons.
        /// </summary>
        protected virtual void initMat()
        {
            if (this.matList != null && menu != null)
            {
                List<GameObject> temp = new List<GameObject>();
                foreach (model.hero.HeroContainer hc in this.matList)
                {
                    int matHeroId = hc.Hero.Data.HeroID;
                    int rarity = 0;
                    GameObject macthObj = GameObject.Instantiate(this.heroItems[rarity]) as GameObject;
                    if (macthObj != null)
                    {
                        // The icon's collider is turned off so the icon itself does not receive
                        // clicks.
                        macthObj.collider.enabled = false;
                        HeroHeadComponent heroHead = macthObj.GetComponent<HeroHeadComponent>();
                        heroHead.setHero(hc);

                        temp.Add(macthObj);
                    }
                }

                menu.updateGroup(temp);
            }
        }

        /// <summary>
        /// Only a positive gain is shown, as "+n"; zero or less clears the label.
        /// </summary>
        protected virtual void setLvPlus(int lvPlus)
        {
            if (lvPlus > 0)
            {
                menu.setSkillLvPlus("+"+lvPlus);
            }
            else
            {
                menu.setSkillLvPlus(string.Empty);
            }
        }

        /// <summary>
        /// A negative oldSkill clears the label; otherwise the shown gain is newSkill minus
        /// oldSkill.
        /// </summary>
        protected void initPlus(int oldSkill, int newSkill)
        {
            if (oldSkill < 0)
            {
                menu.setSkillLvPlus(string.Empty);
            }
            else
            {
                int lvPlus = newSkill - oldSkill; 
                this.setLvPlus(lvPlus);
            }
        }

        /// <summary>
        /// Fills every skill label from the current hero, and builds the 3D hero model once, when
        /// heroPos is absent.
        /// </summary>
        protected virtual void initData()
        {
            if (this.menu != null)
            {
                if (this.heroContainer != null)
                {
                    var hero = this.heroContainer.Hero;
                    var data = this.heroContainer.Hero.Data;
                    var mob = this.heroContainer.Hero.Mob;
                    this.skill = HeroHelper.GetHeroSkillByType(hero, skillType);
                    // A hero without a skill of this type marks loading as done, so close works,
                    // and leaves the labels unchanged.
                    if (this.skill == null)
                    {
                        this.initHeroDone = true;
                        return;
                    }
                    var skillData = SourceCache<SkillSource>.GetSource(this.skill.SkillID);
                    if (skillData.Name != null)
                    {
                        // The zero-based level is shown plus one; level 0 shows as "Lv.1".
                        menu.setTechName(skillData.Name + "(Lv." + (this.skill.Level + 1) + ")") ;
                        menu.setTechDesc(skillData.Description);
                    }
                    int cost = COTK.Helpers.SkillHelper.GetSkillCost(skillData, this.skill.Level);
                    if (cost > 0)
                    {
                        NGUItools.ShowGameObject(menu.ImgTechCost, true);
                        menu.setTechCost("" + cost);
                    }
                    else
                    {
                        NGUItools.ShowGameObject(menu.ImgTechCost, false);
                    }
                    menu.setSkillLv(this.skill.Level + 1, this.skill.Data.TotalLevel, false);
                    menu.setTotalCost(0);
                    menu.setGainExp("" + 0);

                    // At the last level the exp bar gets the special call with zeros and true
                    // instead of a progress value.
                    if (skill.Level >= skill.Data.TotalLevel - 1)
                    {
                        menu.setSkillExp(0, 0, true);
                    }
                    else
                    {
                        this.showSkillExp(this.skill, this.skill.Exp);
                    }

                    string addTip = skill.Data.GetTip(skill.Level + 1);
                    menu.setTechADD(addTip);

                    // heroPos is destroyed by onHeroSelectClick and destory, so a new model is
                    // built only after one of those or on first load.
                    if (this.heroPos == null)
                    {
                        this.heroPos = new GameObject();
                        this.heroPos.layer = UI_LAYER;
                        var layer = this.heroPos.AddComponent<UIPanel>();
                        layer.depth = 5;
                        this.heroPos.transform.localPosition = HERO_TARGET_POS;

                        NMainUnitFactory muf = new NMainUnitFactory();

                        // createHero calls onLoadHeroFinish once the model has loaded; the large
                        // parameter list sets its layer, scale, state and display options.
                        Transform temp = muf.createHero(this.heroContainer, this.heroPos.transform, UI_LAYER, 2.3f, true,
                            0, true, this.onLoadHeroFinish, BattleUnitState.IDLE, false, 5,10f,false,false,3000);

                        UIHeroDetail bigHead = temp.GetComponentInChildren<UIHeroDetail>();
                        bigHead.uiRoot.transform.localScale = new Vector3(bigHead.uiRoot.transform.localScale.x * 0.8f,
                            bigHead.uiRoot.transform.localScale.y * 0.8f, bigHead.uiRoot.transform.localScale.z * 0.8f);
                        bigHead.uiRoot.transform.localPosition = new Vector3(0.03f, 0.57f, 0);

                        bigHead.level.gameObject.SetActive(false);

                        bigHead.AllowFrameClick(false);

                        WaitingManager.getInstance().UIWaiting(false);

                        // Blocks close until onLoadHeroFinish sets the flag again.
                        this.initHeroDone = false;
                    }
                }
                else
                {
                    this.initHeroDone = true;
                    menu.setSkillLv(0, 0, false);
                    menu.setSkillLvPlus(string.Empty);
                    menu.setSkillExp(0, 0, true);
                    menu.setTechName(string.Empty);
                    menu.setTechDesc(string.Empty);
                    menu.setTechCost(string.Empty);
                }
            }
        }

        /// <summary>
        /// Ends the waiting display, allows closing, and moves the loaded model's parent under
        /// heroPos, turned 165 degrees about the y axis.
        /// </summary>
        void onLoadHeroFinish(GameObject obj)
        {
            WaitingManager.getInstance().StopUIWaiting();

            this.initHeroDone = true;

            if (obj != null)
            {
                obj.transform.parent.parent = this.heroPos.transform;
                obj.transform.parent.localPosition = Vector3.zero;
                obj.transform.parent.localRotation = Quaternion.AngleAxis(165, new Vector3(0, 1, 0));
                obj.transform.parent.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Ends the animation at once and redraws the labels from the hero's real skill instead of
        /// the partly advanced clone.
        /// </summary>
        private void onSkipClick(object arg)
        {
            if (isAnimOn)
            {
                isAnimOn = false;

                initData();
                initPlus(-1, 0);

                menu.showSkip(false);

                if (ExpEfx != null)
                {
                    GameObject.Destroy(ExpEfx);
                }
            }
        }

        /// <summary>
        /// The reply holds the updated hero at index 0, the exp gained at index 2 and a result code
        /// at index 3 that picks the result effect.
        /// </summary>
        [Observer(NotifyType.HeroUpgradeSkill)]
        public void heroUpgradeSkill(GameEvent evt)
        {
            ClientNotifier.Instance().Unbind(this);

            WaitingManager.getInstance().StopConnecting();

            object[] args = evt.getArgs();
            HeroContainer newHero = (HeroContainer)args[0];
            int expGain = (int)args[2];
            int isSucc = (int)args[3];

            this.heroContainer = newHero;
            matList.Clear();

            this.initMat();

            // Spreads the gain over about 50 frames; a gain of 120 gives a step of 2, and any gain
            // under 100 gives a step of 1.
            expStep = Mathf.Max(expGain / 50, 1);
            targetExp = srcSkill.Exp + expGain;

            this.srcLevel = srcSkill.Level;

            // Scales the cost step so the cost label runs down with the exp label; with cost 300
            // and exp 120, a step of 2 gives int(2 * 2.5) = 5.
            this.costStep = (int)(this.expStep * ((float)this.totalCost / (float)this.totalExp));

            // Code 0, code 1 and any other code each load a different result effect.
            if (isSucc == 0)
            {
                successEfx = Instantiate(Resources.Load("FX/UI-juanzhou-jineng")) as GameObject;
            }
            else if (isSucc == 1)
            {
                successEfx = Instantiate(Resources.Load("FX/UI-juanzhou-jineng2")) as GameObject;
            }
            else
            {
                successEfx = Instantiate(Resources.Load("FX/UI-juanzhou-jineng3")) as GameObject;
            }
            successEfx.transform.parent = window.transform;
            successEfx.transform.localPosition = Vector3.zero;
            successEfx.transform.localScale = Vector3.one;

            // The animation starts only when the result effect destroys itself and calls
            // onSuccessOver.
            successEfx.GetComponent<DelayedDestroyController>().SetOnDestory(onSuccessOver);

            WaitingManager.getInstance().UIWaiting(false);
        }

        void onSuccessOver()
        {
            // Turns the per-frame animation on and shows the skip button.
            isAnimOn = true;
            menu.showSkip(true);

            if (successEfx != null)
            {
                GameObject.Destroy(successEfx);
            }

            WaitingManager.getInstance().StopUIWaiting();
        }

        /// <summary>
        /// Each call either levels the cloned skill up or adds one exp step to it, and does nothing
        /// while the level-up effect object is still present.
        /// </summary>
        void onLevelUpAnim()
        {
            if (efx != null)
            {
                return;
            }

            if (ExpEfx != null)
            {
                GameObject.Destroy(ExpEfx);
            }

            // Exp threshold for the clone's next level, compared directly with its exp.
            int curve = srcSkill.Data.ExpCurve.GetCurveValue(srcSkill.Level + 1, srcSkill.Data.TotalLevel);
            // At the threshold the clone gains a level, the tips, level label and level-plus label
            // update, and the level-up effect and exp-bar effect are attached.
            if (srcSkill.Exp >= curve)
            {
                srcSkill.Level = srcSkill.Level + 1;
                menu.setTechADD(srcSkill.Data.GetTip(srcSkill.Level + 1));
                menu.setSkillLv(srcSkill.Level + 1, srcSkill.Data.TotalLevel, false);
                expLevelUpSound = null;
                expLevelUpSound = AudioManager.getInstance().PlaySound(AudioConstants.SOUND_HEROLEVELUP, false);

                this.initPlus(srcLevel, srcSkill.Level);
              
                if (this.efx == null)
                {
                    this.efx = Instantiate(Resources.Load("FX/renwu-shengji")) as GameObject;
                }

                // The level-up effect is parented to the model's first child under heroPos.
                this.efx.transform.parent = this.heroPos.transform.GetChild(0);
                this.efx.transform.localPosition = Vector3.zero;

                if (ExpEfx == null)
                {
                    ExpEfx = Instantiate(Resources.Load("FX/jingyantiao")) as GameObject;
                }
                ExpEfx.transform.parent = this.menu.sliderExp.transform;
                ExpEfx.transform.localPosition = Vector3.zero;
                ExpEfx.transform.localScale = Vector3.one;
            }
            else
            {
                // The cost and exp labels count down and are clamped at zero.
                totalCost = Math.Max(0, totalCost - costStep);
                totalExp = Math.Max(0, totalExp - expStep);

                menu.setTotalCost(totalCost);
                menu.setGainExp("" + totalExp);

                // Exp is capped at the threshold so the next frame levels up exactly at the
                // boundary; exp 95 with step 10 and threshold 100 becomes 100.
                if (srcSkill.Exp + expStep > curve)
                {
                    srcSkill.Exp = curve;
                }
                else
                {
                    srcSkill.Exp = srcSkill.Exp + expStep;
                }

                // A new exp sound starts only when none is still playing, so each frame does not
                // add its own copy.
                if (this.expLevelSound == null || !this.expLevelSound.isPlaying)
                {
                    this.expLevelSound = null;
                    this.expLevelSound = AudioManager.getInstance().PlaySound(AudioConstants.SOUND_EXPLEVELUP, false);
                }
               
                // Stops at the target exp or the last level and reloads the labels from the real
                // skill.
                if (srcSkill.Exp >= targetExp || srcSkill.Level >= srcSkill.Data.TotalLevel - 1)
                {
                    initData();
                    initPlus(-1, 0);
                    isAnimOn = false;
                    menu.showSkip(false);
                    return;
                }

                this.showSkillExp(srcSkill, srcSkill.Exp);
            }


        }

        /// <summary>
        /// Shows progress within the current level: with thresholds 100 at the current level and
        /// 250 at the next, exp 160 shows 60 out of 150.
        /// </summary>
        private void showSkillExp(MobSkill skill,int skillExp)
        {
            if (this.menu != null)
            {
                int curValue = skill.Data.ExpCurve.GetCurveValue(skill.Level, skill.Data.TotalLevel);
                int curStep = skillExp - curValue;
                int total = skill.Data.ExpCurve.GetCurveValue(skill.Level + 1, skill.Data.TotalLevel) - curValue;
                menu.setSkillExp(curStep, total, false);
            }
        }
    }
}
