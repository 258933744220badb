/*
 * Lets the player pick the heroes to spend on a breakthrough, from the owned heroes whose hero ID
 * matches the required material. openList unpacks the five-slot argument array built by the
 * breakthrough menu, and it must run before getHeroList, which reads both mat and mergeHero.
 * Clicks toggle heroes in and out of heroMatList, which is the caller's own list object, so the
 * caller sees the same selection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using model;
using model.hero;
using ui;



public class HeroBreakThroughListManager : HeroMergeMatListManager
{
	/// <summary>
	/// Material requirement passed in by the caller. Its HeroID filters the list, and its Number
	/// caps how many heroes can be selected.
	/// </summary>
	protected PowerUpMaterial mat;
	
	#region method
	protected override List<HeroContainer> getHeroList()
	{
        List<HeroContainer> heroList = LocalCache.Gamer.HeroList;
		List<HeroContainer> heros = new List<HeroContainer>();
		foreach (HeroContainer h in heroList)
		{
			int id = h.Hero.Data.HeroID;
			// Leaves out the hero being broken through, compared by unique ID, so it cannot be
			// chosen as its own material.
			if (id == mat.HeroID && (!mergeHero.Hero.UniqueID.Equals(h.Hero.UniqueID)))
			{
				heros.Add(h);
			}
		}
		return heros;
	}

    protected override void openList(object arg)
    {
        GameObject bg = null;
        heroMatList = new List<HeroContainer>();
        // Reset before unpacking, so an empty first slot leaves no hero from an earlier opening.
        mergeHero = null;

        if (arg != null)
        {
            object[] param = (object[])arg; // HeroContainer that will be merge; List<HeroContainer>; OnEvent(heroSelect); UI_FULLBG; CYMEZO.Game.PowerUpMaterial
            if (param[0] != null) mergeHero = (HeroContainer)param[0];
            if (param[1] != null) heroMatList = (List<HeroContainer>)param[1];
            if (param[2] != null) heroMatSelect = (OnEvent)param[2];
            if (param[3] != null) bg = (GameObject)param[3];
            if (param[4] != null) mat = (CYMEZO.Game.PowerUpMaterial)param[4];
        }

        windowBG = bg;
        if (windowBG == null)
        {
            UIManager.getInstance().openUI(new string[] { UI_PREFAB, BG_PREFAB, PANEL_PREFAB }, onOpenCompleted,
                new OnInstantiateOver[] { onInstantiated, onBgInstantiated, onPanelInstantiated }, anchor, true);
        }
        else
        {
            isHasBG = true;
            reopen(windowBG);
        }
    }

    #endregion


    protected override void heroButtonClick(object arg)
    {
        if (arg == null) return;

        HeroContainer h = (HeroContainer)arg;
        if (h.Hero.HeroID <= 0) return;
        if (mergeHero != null && mergeHero == h)
            return;

        GameObject g = listHeroBtn.Find(delegate(GameObject go)
        {
            return go.GetComponent<HeroHeadComponent>().getHero() == h;
        });
        if (heroMatList.Contains(h))
        {
            heroMatList.Remove(h);
            g.GetComponent<HeroHeadComponent>().setSelected(false);
            return;
        }
        // Caps the selection at mat.Number. With Number 2 and two heroes already chosen, a third
        // click is ignored, while clicking a chosen hero still removes it through the branch
        // above.
        if (heroMatList.Count >= mat.Number)
            return;
        g.GetComponent<HeroHeadComponent>().setSelected(true);
        heroMatList.Add(h);
    }
}
