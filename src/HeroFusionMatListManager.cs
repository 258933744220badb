/*
 * Shows the list of heroes that can be picked as fusion material. Selections go straight into a
 * list that the caller passes in. openList reads a four-element object[] holding that list, a
 * select callback, an optional background and the maximum number of picks. Every head's selected
 * and grey state is rebuilt when it is taken from the cache, and again in heroButtonClick whenever
 * the selection changes between empty and non-empty. Three rules hold for every pick: all picks
 * share the star level of the first one, isValidStarLevel must accept that level, and no more than
 * maxNumber heroes can be picked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ui;
using COTK;
using model;
using model.hero;
using CYMEZO.Game;

public class HeroFusionMatListManager : HeroMergeMatListManager
{
    /// <summary>
    /// This is the pick limit passed in as argument 3. It also decides whether 4-star heroes count
    /// as valid.
    /// </summary>
    protected int maxNumber;
    
    public HeroFusionMatListManager(){}
    /// <summary>
    /// Only heroes of TYPE_NORMAL among the resting heroes can be used as material.
    /// </summary>
    protected override List<HeroContainer> getHeroList()
    {
        List<HeroContainer> resultList = HeroHelper.GetRestHeroList(LocalCache.Gamer);
        List<HeroContainer> result = new List<HeroContainer>();
        foreach(HeroContainer hc in resultList)
        {
            if(hc.Hero.Data.Type == HeroType.TYPE_NORMAL) 
            {
                result.Add(hc);
            }
        }
        return result;
    }
    /// <summary>
    /// Argument 3 is cast straight to int, so it must be a boxed int. heroMatList is set to the
    /// caller's own list object, which is why picks made here show up in the caller's list. When
    /// argument 0 is null an empty list is used, and maxNumber keeps its earlier value when
    /// argument 3 is null.
    /// </summary>
    protected override void openList(object arg)
    {
        GameObject upWindow = null;
        heroMatList = new List<HeroContainer>();
        mergeHero = null;
        if(arg != null)
        {
            object[] _args = (object[])arg;
            if(_args[0] != null)
            {
                heroMatList = (List<HeroContainer>)_args[0];
            }
            if(_args[1] != null)
            {
                heroMatSelect = (OnEvent)_args[1];
            }
            if(_args[2] != null)
            {
                upWindow = ((GameObject)_args[2]);
            }
            if(_args[3] != null)
            {
                maxNumber = ((int)_args[3]);
            }
        }
        
        // With no background passed in, the UI, background and panel prefabs are opened together.
        // Otherwise the given background is reused and isHasBG is set, which stops destoryList
        // from closing a background it does not own.
        windowBG = upWindow;
        if(windowBG == null)
        {
            OnInstantiateOver[] invokes = new OnInstantiateOver[]{
                                            onInstantiated,
                                            onBgInstantiated,
                                            onPanelInstantiated
                                        };
            string[] prefabNames = new string[]{UI_PREFAB, BG_PREFAB, PANEL_PREFAB};
            UIManager.getInstance().openUI(prefabNames, onOpenCompleted, invokes, anchor, true);
        }
        else
        {
            isHasBG = true;
            reopen(windowBG);
        }
    }
    
    protected override void destoryList(object arg)
    {
        closeMenu();
        if(!isHasBG && windowBG != null)
        {
            UIFullBGMenu bgMenu = windowBG.GetComponent<UIFullBGMenu>();
            bgMenu.close();
        }
        GameManager.getInstance().restoreMainCamera();
        if(gameObject != null)
        {
            GameObject.Destroy(gameObject);
        }
    }
    
    /// <summary>
    /// Every state is set explicitly because the object may still hold the state of a hero it
    /// showed before. Example: if the first pick is 3-star, every head that is not 3-star gets
    /// greyed.
    /// </summary>
    protected override GameObject transToGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        cacheIdx = 0;
        if(obj is HeroContainer)
        {
            cacheIdx = 0;
            
            Queue<GameObject> cache = caches[0];
            if(cache.Count > 0)
            {
                GameObject ret = cache.Dequeue();
                HeroContainer hc = (HeroContainer)obj;
                ret.GetComponent<HeroHeadComponent>().setHero(hc);
                ret.GetComponent<HeroHeadComponent>().setClickListener(heroButtonClick);
                ret.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick);
                
                if(!listHeroBtn.Contains(ret))
                {
                    listHeroBtn.Add(ret);
                }
                
                if(heroMatList.Contains(hc))
                {
                    ret.GetComponent<HeroHeadComponent>().setSelected(true);
                }
                else
                {
                    ret.GetComponent<HeroHeadComponent>().setSelected(false);
                }
                
                // The hero being merged into is shown grey. heroButtonClick also ignores it.
                if(mergeHero != null && mergeHero == hc)
                {
                    ret.GetComponent<HeroHeadComponent>().setGrey(true);
                }
                else
                {
                    ret.GetComponent<HeroHeadComponent>().setGrey(false);
                }
                int starLevel = hc.Hero.Data.StarLevel;
                if(!isValidStarLevel(starLevel))
                {
                    ret.GetComponent<HeroHeadComponent>().setGrey(true);
                }
                else if(heroMatList.Count != 0)
                {
                    int starLevel2 = heroMatList[0].Hero.Data.StarLevel;
                    if(starLevel != starLevel2)
                    {
                        ret.GetComponent<HeroHeadComponent>().setGrey(true);
                    }
                }
                return ret;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Clicks are ignored for null, for a HeroID of 0 or below, for mergeHero, for star levels that
    /// isValidStarLevel rejects, and for a star level different from the first pick. Any other
    /// click toggles the hero in or out of heroMatList.
    /// </summary>
    protected override void heroButtonClick(object arg)
    {
        if(arg == null)
            return;
        HeroContainer heroContainer = (HeroContainer)arg;
        if(heroContainer.Hero.HeroID <= 0)
            return;
        if(mergeHero != null && mergeHero == heroContainer)
            return;
            
        GameObject heroGo = listHeroBtn.Find(h=>h.GetComponent<HeroHeadComponent>().getHero() == heroContainer);
        int starLevel = heroContainer.Hero.Data.StarLevel;
        if(!isValidStarLevel(starLevel))
        {
            return;
        }
        if(heroMatList.Count > 0 && starLevel != heroMatList[0].Hero.Data.StarLevel)
        {
            return;
        }
        // count keeps the number of picks from before the toggle, so the check further down can
        // tell when the selection became empty or stopped being empty.
        int count = heroMatList.Count;

        if(heroMatList.Contains(heroContainer))
        {
            heroMatList.Remove(heroContainer);
            heroGo.GetComponent<HeroHeadComponent>().setSelected(false);
        }
        else
        {
            // Adding a pick stops at maxNumber, but taking a pick off is always allowed.
            if(heroMatList.Count >= maxNumber)
            {
                return;
            }
            
            heroGo.GetComponent<HeroHeadComponent>().setSelected(true);
            heroMatList.Add(heroContainer);
        }
        
        // Grey states only change when the star level gets locked or unlocked. Example: the first
        // pick (count 0 → 1) greys every valid head whose star level differs from it, and removing
        // the last pick (1 → 0) clears the grey on all of them. Heads with an invalid star level
        // are skipped, so they stay grey.
        if(heroMatList.Count == 0 || count == 0)
        {
            foreach(GameObject go in listHeroBtn)
            {
                HeroContainer heroContainer2 = go.GetComponent<HeroHeadComponent>().getHero();
                int starLevel2 = heroContainer2.Hero.Data.StarLevel;
                if(!isValidStarLevel(starLevel2))
                    continue;
                go.GetComponent<HeroHeadComponent>().setGrey(false);
                if(heroMatList.Count != 0)
                {
                    int starLevel3 = heroMatList[0].Hero.Data.StarLevel;
                    if(starLevel2 != starLevel3)
                    {
                        go.GetComponent<HeroHeadComponent>().setGrey(true);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// 5-star heroes are never valid. 4-star heroes are rejected only when maxNumber is 5: with
    /// maxNumber 3 a 4-star hero is accepted, with maxNumber 5 it is not.
    /// </summary>
    protected bool isValidStarLevel(int level)
    {
        if(level == 5 || (level == 4 && maxNumber == 5))
        {
            return false;
        }
        return true;
    }
}
