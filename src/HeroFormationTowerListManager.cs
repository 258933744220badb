/*
 * Prepares pooled hero-head objects for the hero picker that fills one slot of a tower formation,
 * and sets each head's look and input from that hero's state. Only HeroContainer items are
 * handled, and only when cache queue 0 has a free object; in every other case the method returns
 * null. A head is greyed and cannot be clicked when the hero has no HP left, when the hero already
 * sits in another slot, or when it shares a name with a hero placed in another slot. The hero in
 * the slot being edited (selectHeroID) stays clickable. The method relies on the inherited
 * formation, selectHeroID, listHeroBtn, heroButtonClick and heroInfoClick.
 */
using UnityEngine;
using System.Collections.Generic;
using model;
using utils;
using model.hero;

public class HeroFormationTowerListManager : HeroFormationListManager
{
    public HeroFormationTowerListManager(){}
    /// <summary>
    /// cacheIdx is always reported as 0 because this list draws every head from the first cache
    /// queue.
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
                // A hero with zero or negative HP can still be long-pressed to open its info, but
                // it can no longer be picked.
                if(hc.getCurrentHp() <= 0)
                {
                    ret.GetComponent<HeroHeadComponent>().setGrey(true);
                    ret.GetComponent<HeroHeadComponent>().setClickListener(null);
                    ret.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick);
                }
                else if(formation.Find(h=>h.HeroUniqueID == hc.Hero.UniqueID && h.HeroUniqueID != selectHeroID) != null)
                {
                    ret.GetComponent<HeroHeadComponent>().setGrey(true);
                    ret.GetComponent<HeroHeadComponent>().setClickListener(null);
                    ret.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick); 
                    ret.GetComponent<HeroHeadComponent>().setDesc(TxtConstants.TXT_HEROWORKING, Color.green);
                }
                else if(formation.Find(h=>h.HeroUniqueID != selectHeroID && HeroHelper.GetHero(LocalCache.Gamer,h.HeroUniqueID) != null && HeroHelper.GetHero(LocalCache.Gamer,h.HeroUniqueID).Hero.Data.Name.Equals(hc.Hero.Data.Name)) != null)
                {
                    ret.GetComponent<HeroHeadComponent>().setGrey(true);
                    ret.GetComponent<HeroHeadComponent>().setClickListener(null);
                    ret.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick);
                    ret.GetComponent<HeroHeadComponent>().setDesc(string.Empty, Color.green);
                }
                else
                {
                    ret.GetComponent<HeroHeadComponent>().setGrey(false);
                    ret.GetComponent<HeroHeadComponent>().setClickListener(heroButtonClick);
                    ret.GetComponent<HeroHeadComponent>().setLongPressListener(heroInfoClick); 
                    if(hc.Hero.UniqueID == selectHeroID)
                    {
                        ret.GetComponent<HeroHeadComponent>().setDesc(TxtConstants.TXT_HEROWORKING, Color.green);
                    }
                }
                
                // The nation badge is switched on only when the list is sorted by country.
                if(CYMEZO.UIData.UIDataManager.getInstance().getHeroSort() == HeroSortType.COUNTRY)
                {
                    ret.GetComponent<HeroHeadComponent>().showNation(true);
                }
                
                HeroUtils.showHeroHp(ret.GetComponent<HeroHeadComponent>(), hc);
                
                // Heads come back from a reuse queue, so this check keeps listHeroBtn free of
                // duplicates.
                if(!listHeroBtn.Contains(ret))
                {
                    listHeroBtn.Add(ret);
                }
                return ret;
            }
        }
        return null;
    }
    
}
