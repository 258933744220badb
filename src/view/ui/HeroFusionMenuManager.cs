/*
 * Runs the hero fusion screen. Materials are gathered through the material list window, the money
 * cost is computed, a fusion request is sent, and the result effects play when the server answers.
 * There are two modes: HEROFUSION_SAME takes exactly 3 materials and HEROFUSION_HIGH takes exactly
 * 5. matList is handed by reference to the list window, which edits it in place, and
 * onHeroMatSelectClick works the cost out again. onFusionClick binds this object to ClientNotifier
 * and sends the request; the observer fusionResult unbinds it, builds the new hero and starts
 * playAnim. isPlayingAnim blocks most buttons until endAnim runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using COTK;
using model;
using model.hero;
using utils;
using ui;
using CYMEZO.UIData;
using CYMEZO.Game;

namespace view.ui
{
    public class HeroFusionMenuManager : NUIManager
    {
        protected const string UI_PREFAB = "UIHeroFusionPanel";
        protected const string BG_PREFAB = "UIFullBG";
        protected const string HEROITEM_PREFAB = "heroHeadPrefab";
        protected UIHeroFusionMenu menu;
        protected GameObject window;
        protected GameObject windowBG;
        /// <summary>
        /// Holds HEROFUSION_SAME or HEROFUSION_HIGH. onInstantiated starts it at high.
        /// </summary>
        protected int fusionType;

        /// <summary>
        /// Star level of the first material. It is sent with the fusion request.
        /// </summary>
        protected int starLevel;
        protected HeroContainer newHero;
        /// <summary>
        /// The material list window edits this same list in place. It is cleared when the mode
        /// changes and when a result arrives.
        /// </summary>
        protected List<HeroContainer> matList = new List<HeroContainer>();
        /// <summary>
        /// Set to true by playAnim and set back to false only by endAnim.
        /// </summary>
        protected bool isPlayingAnim;
        protected GameObject efx;
        protected GameObject efxHalo;
        /// <summary>
        /// Money cost for the current picks. It stays 0 when there are no materials or no matching
        /// HeroForgeGroupSource row.
        /// </summary>
        protected int costs;
        
        public HeroFusionMenuManager(){}
        
        /// <summary>
        /// The window is popped through MainUIManager together with its background, and only when
        /// uiname is set.
        /// </summary>
        public override void close(object arg)
        {
            if(uiname != null) 
            {
                MainUIManager.getInstence().popWindows(uiname, windowBG, true);
            }
        }
        
        private void onOpenCompleted(GameObject go)
        {
        }

        /// <summary>
        /// Connects the menu buttons to this manager, shows a cost of 0 in white and starts in high
        /// mode.
        /// </summary>
        private void onInstantiated(GameObject window)
        {
            this.window = window;

            if(this.window != null)
            {
                menu = this.window.GetComponent<UIHeroFusionMenu>();
                menu.registBackClick(onBackClick);
                menu.registFusionClick(onFusionClick);
                menu.registSameFusionClick(onSameFusionClick);
                menu.registHighFusionClick(onHighFusionClick);
                menu.registHeroClick(onHeroClick);
                menu.registRuleClick(onRuleClick);
                menu.setCosts("0", Color.white);
                fusionType = UIHeroFusionMenu.HEROFUSION_HIGH;
                menu.setFusionType(fusionType);
                menu.init();
            }
        }
        
        /// <summary>
        /// Pauses the main camera and hides the main menu's head and other bars; destory turns all
        /// of these back on.
        /// </summary>
        private void onBgInstantiated(GameObject windowBG)
        {
            this.windowBG = windowBG;
            
            if(this.windowBG != null)
            {
                UIFullBGMenu uiFullBGMenu = this.windowBG.GetComponent<UIFullBGMenu>();
                GameManager.getInstance().pauseMainCamera();
                
                UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
                UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
            }
        }
        
        /// <summary>
        /// arg is an optional background. When one is given, only the panel prefab is opened and
        /// isHasBG is set, so destory leaves that background open.
        /// </summary>
        public override void open(object arg)
        {
            GameObject upWindow = null;
            if(arg != null)
            {
                upWindow = (GameObject)arg;
            }
            windowBG = upWindow;
            if(windowBG == null)
            {
                OnInstantiateOver[] invokes = new OnInstantiateOver[]{
                                                onInstantiated,
                                                onBgInstantiated
                                            };
                string[] prefabNames = new string[]{UI_PREFAB, BG_PREFAB};
                UIManager.getInstance().openUI(prefabNames, onOpenCompleted, invokes, anchor, true);
            }
            else
            {
                isHasBG = true;
                onBgInstantiated(windowBG);
                OnInstantiateOver[] invokes = new OnInstantiateOver[]{
                                                onInstantiated
                                            };
                string[] prefabNames = new string[]{UI_PREFAB};
                UIManager.getInstance().openUI(prefabNames, onOpenCompleted, invokes, anchor, true);
            }
        }
        public override void reopen(object arg)
        {
            if(window!= null)
            {
                window.transform.localPosition = Vector3.zero;
                window.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Undoes what onBgInstantiated set up, and closes the background only when this manager
        /// opened it.
        /// </summary>
        public override void destory(object arg)
        {
            if(menu != null)
            {
                menu.destory();
                menu.close();
            }
            if(!isHasBG && windowBG != null)
            {
                UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
                bgMenu.close();
            }
            GameManager.getInstance().restoreMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
            UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
            GameObject.Destroy(this.gameObject);
        }
        /// <summary>
        /// Hiding moves the window 3000 units up and turns it off; reopen puts it back at the
        /// origin and turns it on.
        /// </summary>
        public override void hide(object arg)
        {
            if(window!= null)
            {
                window.transform.localPosition = new Vector3(0, 3000, 0);
                window.gameObject.SetActive(false);
            }
        }
        protected void initMat()
        {
            menu.initMat();
        }
        
        /// <summary>
        /// Refreshes the material slots for the current mode, then rebuilds the panel's draw calls
        /// so the changes appear.
        /// </summary>
        protected void refreshMat()
        {
            if(matList != null && menu != null)
            {
                menu.refreshMat(matList, fusionType);
            }
            
            UIPanel panel = menu.GetComponent<UIPanel>();
            panel.RebuildAllDrawCalls();
            panel.Refresh();
        }
        
        /// <summary>
        /// isHigh comes from the server result and chooses the outer effect; the halo is chosen by
        /// the current fusionType. Each child of the outer effect named "1" to "5" calls
        /// absorbNextMat when its Delay starts. When the child named "5" is destroyed, endFusion
        /// shows the result; the child named "3" does the same when isHigh is false. The halo's
        /// destruction calls endAnim.
        /// </summary>
        protected void playAnim(bool isHigh)
        {
            isPlayingAnim = true;
            if(isHigh)
            {
                efx = UnityEngine.Object.Instantiate(Resources.Load("FX/ui-ronghe-out5")) as GameObject;
            }
            else
            {
                efx = UnityEngine.Object.Instantiate(Resources.Load("FX/ui-ronghe-out3")) as GameObject;
            }
            efx.transform.parent = menu.transform;
            if(fusionType == UIHeroFusionMenu.HEROFUSION_HIGH)
            {
                efxHalo = UnityEngine.Object.Instantiate(Resources.Load("FX/ui-ronghe-in5")) as GameObject;
            }
            else
            {
                efxHalo = UnityEngine.Object.Instantiate(Resources.Load("FX/ui-ronghe-in3")) as GameObject;
            }
            efxHalo.transform.parent = menu.transform;
        
            foreach (Transform effectSchema in efx.transform)
            {
                if (effectSchema.gameObject.name == "1")
                {
                    effectSchema.gameObject.GetComponent<Delay>().SetOnStart(absorbNextMat);
                }
                else if (effectSchema.gameObject.name == "2")
                {
                    effectSchema.gameObject.GetComponent<Delay>().SetOnStart(absorbNextMat);
                }
                else if (effectSchema.gameObject.name == "3" && isHigh)
                {
                    effectSchema.gameObject.GetComponent<Delay>().SetOnStart(absorbNextMat);
                }
                else if (effectSchema.gameObject.name == "3" && !isHigh)
                {
                    effectSchema.gameObject.GetComponent<Delay>().SetOnStart(absorbNextMat);
                    effectSchema.gameObject.GetComponent<DelayedDestroyController>().SetOnDestory(endFusion);
                }
                else if (effectSchema.gameObject.name == "4")
                {
                    effectSchema.gameObject.GetComponent<Delay>().SetOnStart(absorbNextMat);
                }
                else if (effectSchema.gameObject.name == "5")
                {
                    effectSchema.gameObject.GetComponent<Delay>().SetOnStart(absorbNextMat);
                    effectSchema.gameObject.GetComponent<DelayedDestroyController>().SetOnDestory(endFusion);
                }
            }
            efxHalo.GetComponent<DelayedDestroyController>().SetOnDestory(endAnim);
        }
        
        protected void absorbNextMat()
        {
            menu.absorbNextMat(fusionType);
        }
        
        protected void endFusion()
        {
            menu.showFusionResult(newHero, fusionType);
        }

        /// <summary>
        /// Ends the animation lock and removes both effect objects, if they still exist.
        /// </summary>
        protected void endAnim()
        {
            isPlayingAnim = false;
            if(efx)
            {
                UnityEngine.Object.Destroy(efx);
            }
            if(efxHalo)
            {
                UnityEngine.Object.Destroy(efxHalo);
            }   
        }
        
        /// <summary>
        /// Fusion happens only when the number of materials matches the mode exactly. Otherwise it
        /// does nothing, and it also does nothing when the money check for costs fails. The unique
        /// IDs are joined with ";", so three picks give "a;b;c". The bind comes before the send so
        /// that the HeroFusion observer can receive the reply.
        /// </summary>
        private void onFusionClick(object arg)
        {
            if(isPlayingAnim)
            {
                return;
            }
            if((matList.Count == 3 && fusionType == UIHeroFusionMenu.HEROFUSION_SAME)
                            || (matList.Count == 5 && fusionType == UIHeroFusionMenu.HEROFUSION_HIGH))
            {
                if(!CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(costs, CYMEZO.Game.GameValueType.Money, true))
                {
                    return;
                }
                bool isFirst = true;
                string matIDS = string.Empty;
                foreach(HeroContainer hero in matList)
                {
                    if(isFirst)
                    {
                        matIDS += string.Empty + hero.Hero.UniqueID;
                        isFirst = false;
                    }
                    else
                    {
                        matIDS += ";" + hero.Hero.UniqueID;
                    }
                }

                ClientNotifier.Instance().Bind<HeroFusionMenuManager>(this);
                WaitingManager.getInstance().StartConnecting();
                COTK.Controllers.DataSender.FusionHero(fusionType == UIHeroFusionMenu.HEROFUSION_HIGH, starLevel, matIDS);


            }
        }
        
        /// <summary>
        /// Picking the other mode resets the cost and clears the materials, because the material
        /// count and the cost table differ between modes; picking the current mode does nothing.
        /// </summary>
        private void onSameFusionClick(object arg)
        {
            if(isPlayingAnim)
            {
                return;
            }
            if(fusionType != UIHeroFusionMenu.HEROFUSION_SAME)
            {
                menu.labelCosts.text = "0";
                fusionType = UIHeroFusionMenu.HEROFUSION_SAME;
                menu.setFusionType(UIHeroFusionMenu.HEROFUSION_SAME);
                matList.Clear();
                refreshMat();
            }
        }
        
        /// <summary>
        /// Same as onSameFusionClick, but this handler switches to high mode.
        /// </summary>
        private void onHighFusionClick(object arg)
        {
            if(isPlayingAnim)
            {
                return;
            }
            if(fusionType != UIHeroFusionMenu.HEROFUSION_HIGH)
            {
                menu.labelCosts.text = "0";
                fusionType = UIHeroFusionMenu.HEROFUSION_HIGH;
                menu.setFusionType(UIHeroFusionMenu.HEROFUSION_HIGH);
                matList.Clear();
                refreshMat();
            }
        }
        
        private void onBackClick(object arg)
        {
            if(isPlayingAnim)
            {
                return;
            }
            close(arg);
        }
        
        private void onRuleClick(object arg)
        {
            RuleTxt ruleTxt = new RuleTxt(LanguageCache.Get("rules-fusion-title"), LanguageCache.Get("rules-fusion-content"));
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRuleControl", ruleTxt, false, false);                  
        }
        
        /// <summary>
        /// The limit passed in slot 3 is 3 for same mode and 5 for high mode. The material list
        /// uses it both as the pick cap and in isValidStarLevel.
        /// </summary>
        private void onHeroClick(object arg)
        {
            if(isPlayingAnim)
            {
                return;
            }
            object[] _args = new object[]{matList, 
                                            new OnEvent(onHeroMatSelectClick), 
                                            windowBG, 
                                            null};
            if(fusionType == UIHeroFusionMenu.HEROFUSION_SAME)
            {
                _args[3] = 3;
            }
            else if(fusionType == UIHeroFusionMenu.HEROFUSION_HIGH)
            {
                _args[3] = 5;
            }
                                            
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroFusionMatListControl", _args);
        }
        
        /// <summary>
        /// This runs as the material list's callback and after money is bought. It takes the first
        /// HeroForgeGroupSource with the first material's StarLevel, using IsAdvance false for same
        /// mode and true for high mode. Example: 4-star materials in same mode use the row
        /// StarLevel 4, IsAdvance false. The cost turns red when the gamer has less money than it.
        /// </summary>
        private void onHeroMatSelectClick(object arg)
        {
            if(isPlayingAnim)
            {
                return;
            }
            costs =  0;
            if(matList.Count > 0)
            {
                this.starLevel = matList[0].Hero.Data.StarLevel;
                if(fusionType == UIHeroFusionMenu.HEROFUSION_SAME)
                {
                    HeroForgeGroupSource source = DrasaNia.Framework.SourceCache<HeroForgeGroupSource>.GetSourceList().FirstOrDefault(u => (u.StarLevel == starLevel  && u.IsAdvance == false));
                    if(source != null)
                    {
                        costs = source.Cost;
                    }
                }
                else if(fusionType == UIHeroFusionMenu.HEROFUSION_HIGH)
                {
                    HeroForgeGroupSource source = DrasaNia.Framework.SourceCache<HeroForgeGroupSource>.GetSourceList().FirstOrDefault(u => (u.StarLevel == starLevel  && u.IsAdvance == true));
                    if(source != null)
                    {
                        costs = source.Cost;
                    }
                }
            }
            Color color = Color.white;
            GameValue gv = LocalCache.Gamer.ValueList.Find(p=> p.Type == GameValueType.Money);
            if(gv.Value < costs)
            {
                color = Color.red;
            }
            
            menu.setCosts(costs.ToString(), color);
            refreshMat();
        }
        
        /// <summary>
        /// Refreshes the cost colour after the gamer's money changes.
        /// </summary>
        [Observer(COTK.NotifyType.GamerBuyMoney)]
        public void onGamerBuyMoney(GameEvent evt)
        {
            onHeroMatSelectClick(null);
        }
        
        /// <summary>
        /// args[0] says whether this was a high fusion, which picks the effect set, and args[2] is
        /// the item ID of the new hero. The materials are cleared while the animation runs, and the
        /// cost is reset to 0.
        /// </summary>
        [Observer(COTK.NotifyType.HeroFusion)]
        public void fusionResult(GameEvent evt)
        {
            ClientNotifier.Instance().Unbind<HeroFusionMenuManager>(this);

            WaitingManager waiting = WaitingManager.getInstance();
            
            waiting.StopConnecting();

            object[] args = evt.getArgs();
            int itemID = (int)args[2];

            var obj = DrasaNia.Framework.SourceCache<ItemSource>.GetSource(itemID);
            if (obj.IsHero)
            {
                newHero = HeroUtils.convertToHeroContainer(obj.HeroID, 0, 0, null, obj.ItemID);
            }
            else
            {
                newHero = HeroUtils.convertToHeroContainer(obj.HeroID, 0, 0, null, obj.ItemID);
            }
            
            playAnim((bool)args[0]);
            matList.Clear();
            
            UIPanel panel = menu.GetComponent<UIPanel>();
            panel.RebuildAllDrawCalls();
            panel.Refresh();
             menu.setCosts("0", Color.white);
        }
    }
}
