/*
 * Lists the player's heroes that can evolve, meaning those of type Hero with an EvolveID above
 * zero, and hands the tapped one to a callback supplied by the caller before closing. openList
 * unpacks the caller's three-slot array and passes only the background on to the inherited opening
 * path. The onInstantiated override then fills the list. Each row's label colour and clickability
 * show whether that hero is ready to evolve.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using model;
using model.hero;
using CYMEZO.Game;
using CYMEZO.UIData;

public class HeroEvoListManager : HeroListManager
{
    protected HeroContainer mergeHero;
    protected OnEvent heroSelectClick;

    #region method
    protected override void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            this.window.transform.localPosition = new Vector3(80f, -100f, 0f);
            menu = this.window.GetComponent<HeroList>();
			RecycleList li =  window.GetComponentInChildren<RecycleList>();
			li.setTransformFunction(this.transToGameobject);
			heroList = li;
			listHeroBtn = new List<GameObject>();

            // Reads the player's hero cache when the window is built, so the list reflects the
            // heroes held at that moment.
            HeroSortedList = LocalCache.Gamer.HeroList.FindAll(delegate(HeroContainer h) { return h.Hero.Data.Type == HeroType.Hero && h.Hero.Data.EvolveID > 0; });
			heroList.setContent(HeroSortedList);

            addEfx();
        }
    }

    protected override void openList(System.Object arg)
    {
        GameObject bg = null;

        if (arg != null)
        {
            object[] param = (object[])arg; // HeroContainer; OnEvent(heroSelect); UI_FULLBG
            if (param[0] != null) mergeHero = (HeroContainer)param[0];
            if (param[1] != null) heroSelectClick = (OnEvent)param[1];
            if (param[2] != null) bg = (GameObject)param[2];
        }

        // Only the background reaches the base class. mergeHero and heroSelectClick stay in this
        // subclass.
        base.openList(bg);
    }
    #endregion

    #region dataView
    protected override GameObject transToGameobject(System.Object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        cacheIdx = 0;
        if (obj is HeroContainer)
        {
            cacheIdx = 0;
            Queue<GameObject> cache = caches[0];
            if (cache.Count > 0)
            {
                GameObject itemBtn = cache.Dequeue();
                HeroContainer h = (HeroContainer)obj;
                
                itemBtn.GetComponent<HeroHeadComponent>().setHero(h);
                // A hero below its max level gets no click listener and a red level warning, so it
                // cannot be picked. At max level it is clickable: the label shows its name in
                // white when checkHeroEvoMaterial passes, and a yellow material warning when it
                // does not.
                if (h.Hero.Level < h.Hero.MaxLevel)
                {
                    itemBtn.GetComponent<HeroHeadComponent>().setClickListener(null);
                    itemBtn.GetComponent<HeroHeadComponent>().setLabel(TxtConstants.TXT_LEVEL_NOT_ENOUGH_HH, Color.red);
                }
                else
                {
                    if (utils.Calculator.checkHeroEvoMaterial(h))
                    {
                        itemBtn.GetComponent<HeroHeadComponent>().setLabel(h.Hero.Data.Name, Color.white);
                    }
                    else
                    {
                        itemBtn.GetComponent<HeroHeadComponent>().setLabel(TxtConstants.TXT_HEROFOOD_NOT_ENOUGH_HH, Color.yellow);
                    }
                    itemBtn.GetComponent<HeroHeadComponent>().setClickListener(this.heroButtonClick);
                }
                // Long press goes to heroInfoClick, which runs the base class click handler rather
                // than the selection override below.
                itemBtn.GetComponent<HeroHeadComponent>().setLongPressListener(this.heroInfoClick);
                
                if (!listHeroBtn.Contains(itemBtn))
                {
                    listHeroBtn.Add(itemBtn);
                }

                return itemBtn;
            }
        }
        return null;
    }
    #endregion

    protected void heroInfoClick(System.Object arg)
    {
        base.heroButtonClick(arg);
    }

    /// <summary>
    /// Passes the tapped container to the caller's callback, if one was given, then closes this
    /// list either way.
    /// </summary>
    protected override void heroButtonClick(System.Object arg)
    {
        if (heroSelectClick != null)
            heroSelectClick(arg);
        close(null);
    }
}
