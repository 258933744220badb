/*
 * A popup that summarises a tower challenge. Callers fill its labels, both formations, the rule
 * checklist and the icon, and they register callbacks that the private click handlers forward to.
 * open pushes root onto the UIPopManager window stack and hooks OnUIClose, which pops root again
 * and recycles the heroes. Every hero head taken from ComponentCache by SetFormation,
 * SetRivalFormation or setIcon is recorded in heroToRecycle. RecycleHeroes can then reset and pool
 * each head and detach the children of both grids and IconPos.
 */
using UnityEngine;
using System.Collections.Generic;
using model.hero;

#pragma warning disable 0414
public class PopTowerBriefMenu : UIComponent
{

    protected OnEvent buttonCloseClick;

    protected OnEvent buttonChallengeClick;

    protected OnEvent buttonChangeClick;

	public UIPanel root;

    public UILabel LabelLevel;

    public UILabel LabelName;

    public UILabel LabelFormationName;

    public UILabel LabelRage;

    public GameObject IconPos;

    public GameObject ResIcon;
    public GameObject goButton;

    public UIGrid FormationGrid;
    public UIGrid RivalFormationGrid;
    public GameObject commonBG;

    public UIRewardsList rewardList;

    public GameObject rootLimit;

    /// <summary>
    /// Holds every hero head this popup has taken from ComponentCache; only RecycleHeroes empties
    /// it, after pooling each entry.
    /// </summary>
    private List<UnityEngine.GameObject> heroToRecycle = new List<UnityEngine.GameObject>();


    

    public override void open()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        // When closing completes, OnUIClose undoes the push above and returns the heads to the
        // cache.
        AddOnCloseComplete(OnUIClose);
        base.open();
    }

    private void OnUIClose()
    {
        ui.UIPopManager.getInstence().popWindows(root);
        RecycleHeroes();
    }

    public void RecycleHeroes()
    {
        // Each head is reset to white tint and unit scale and then deactivated, so a later Take
        // gets it in a neutral state.
        foreach (UnityEngine.GameObject heroObj in heroToRecycle)
        {
            utils.NGUItools.SpriteChangeToColor(heroObj, Color.white, true);
            heroObj.transform.localScale = Vector3.one;
            heroObj.SetActive(false);
            // 将英雄头像回收
            ui.ComponentCache.GetInstance().Pool<HeroHeadComponent>(heroObj);
        }
        // Children are detached from both grids and IconPos so that pooled heads no longer count
        // as their items when they are reused.
        RivalFormationGrid.transform.DetachChildren();
        FormationGrid.transform.DetachChildren();
        IconPos.transform.DetachChildren();
        // Clearing the list after pooling keeps the same heads from being pooled again on the next
        // close.
        heroToRecycle.Clear();

    }

    /// <summary>
    /// Each register method replaces the earlier callback; registering null turns forwarding off
    /// for that button.
    /// </summary>
    public void registerChangeClick(OnEvent buttonChangeClick)
    {
        this.buttonChangeClick = buttonChangeClick;
    }

    public void registerChallengeClick(OnEvent buttonChallengeClick)
    {
        this.buttonChallengeClick = buttonChallengeClick;
    }
    

    public void registerCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    
    /// <summary>
    /// The three click handlers ignore input while isOpenedUI is false. Otherwise they call
    /// UIButtonTools.onButtonClick, or onButtonCancel for close, and invoke the registered callback
    /// with null rather than the event argument.
    /// </summary>
    void onChangeClick(System.Object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();
        if (buttonChangeClick != null)
        {
            buttonChangeClick(null);
        }
        Debug.Log("onChangeClick");
    }

    void onChallengeClick(System.Object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();
        if (buttonChallengeClick != null)
        {
            buttonChallengeClick(null);
        }
        Debug.Log("onChallengeClick");    
    }

    void onCloseClick(System.Object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    public void setLevel(string level)
    {
        LabelLevel.text = level;
    }
    /// <summary>
    /// The parameter is named power, but its value goes into LabelFormationName.
    /// </summary>
    public void setFormationName(string power)
    {
        LabelFormationName.text = power;
    }
    public void setName(string name)
    {
        LabelName.text = name;
    }
    public void setRage(string rage)
    {
        LabelRage.text = rage;
    }
    public void SetGoButtonEnable(bool goEnable)
    {
        if (goEnable)
        {
            utils.NGUItools.SpriteChangeToColor(goButton, Color.white, true);
        }
        else
        {
            utils.NGUItools.SpriteChangeToGrey(goButton, true);
        }
    }

    /// <summary>
    /// Takes one head per formation entry and records each head for recycling. Each head shows its
    /// hero and HP, and it is greyed when the pair's bool is false. The heads are then parented to
    /// the grid and the grid is laid out again. A second call without RecycleHeroes adds new heads
    /// next to the earlier ones.
    /// </summary>
    public void SetFormation(List<KeyValuePair<HeroContainer, bool>> formation, UIGrid parent)
    {
        List<GameObject> formationObjs = new List<GameObject>();
        int count = formation.Count;
        while (count > 0)
        {
            count -= 1;
            HeroHeadComponent heroHeadComponent = ui.ComponentCache.GetInstance().Take<HeroHeadComponent>(parent.gameObject, string.Empty);
            heroToRecycle.Add(heroHeadComponent.gameObject);
            formationObjs.Add(heroHeadComponent.gameObject);
        }
        int i = 0;
        foreach (GameObject heroObj in formationObjs)
        {
            HeroHeadComponent heroHeadComponent = heroObj.GetComponent<HeroHeadComponent>();
            if (formation.Count > i)
            {
                HeroContainer hero = formation[i].Key;
                heroHeadComponent.setHero(hero);
                utils.HeroUtils.showHeroHp(heroHeadComponent, hero);

                // Example: the pair (hero, false) gives a grey head, and (hero, true) gives a
                // normal-coloured one.
                if (!formation[i].Value)
                {
                    heroHeadComponent.setGrey(true);
                }
                else
                {
                    heroHeadComponent.setGrey(false);
                }
            }
            else
            {
                heroObj.SetActive(false);
            }
            ++i;
        }

        foreach (GameObject heroObj in formationObjs)
        {
            heroObj.transform.parent = parent.transform;
            heroObj.transform.localScale = Vector3.one;
            heroObj.transform.localPosition = Vector3.zero;

            // MarkParentAsChanged tells the NGUI widgets about their new parent. Turning the
            // object off and on again runs Unity's OnDisable and OnEnable, so the widgets
            // re-register under it.
            NGUITools.MarkParentAsChanged(heroObj);
            heroObj.SetActive(false);
            heroObj.SetActive(true);
        }

        // Asks the UIGrid to reposition its children again on its next update.
        parent.repositionNow = true;
    }


    /// <summary>
    /// Builds rival heads from BattleHeroInfo entries. Each MobID is looked up as a hero source and
    /// converted to a HeroContainer. The hero's Rank and Level are then overwritten with the battle
    /// values, and its HP is shown against battleGamer.
    /// </summary>
    public void SetRivalFormation(List<CYMEZO.Game.BattleHeroInfo> formation, UIGrid parent, CYMEZO.Game.BattleGamer battleGamer)
    {
        List<GameObject> formationObjs = new List<GameObject>();
        int count = formation.Count;

        while (count > 0)
        {
            count -= 1;
            HeroHeadComponent heroHeadComponent = ui.ComponentCache.GetInstance().Take<HeroHeadComponent>(parent.gameObject, string.Empty);
            heroToRecycle.Add(heroHeadComponent.gameObject);
            formationObjs.Add(heroHeadComponent.gameObject);
        }
        
        int i = 0;
        foreach (GameObject heroObj in formationObjs)
        {
            HeroHeadComponent heroHeadComponent = heroObj.GetComponent<HeroHeadComponent>();
            if (formation.Count > i)
            {
                CYMEZO.Game.HeroSource heroData = global::HeroHelper.GetHeroByMobID(formation[i].MobID);
                // An unknown MobID leaves this head unconfigured but still active and parented, so
                // it still takes a cell in the grid.
                if (heroData != null)
                {
                    HeroContainer hero = utils.HeroUtils.convertToHeroContainer(heroData.HeroID);
                    hero.Hero.Rank = formation[i].Rank;
                    hero.Hero.Level = formation[i].Level;

                    heroHeadComponent.setHero(hero);

                    utils.HeroUtils.showHeroRivalHp(heroHeadComponent, hero, battleGamer);
                }
            }
            else
            {
                heroObj.SetActive(false);
            }
            ++i;
        }

        foreach (GameObject heroObj in formationObjs)
        {
            heroObj.transform.parent = parent.transform;
            heroObj.transform.localScale = Vector3.one;
            heroObj.transform.localPosition = Vector3.zero;

            NGUITools.MarkParentAsChanged(heroObj);
            heroObj.SetActive(false);
            heroObj.SetActive(true);
        }

        parent.repositionNow = true;
    }

    /// <summary>
    /// First blanks every row under rootLimit, where objs[0] is a label and objs[1] is a sprite. It
    /// then fills up to three rows, or fewer if rootLimit has fewer rows. Example: with two total
    /// rules and only the first one matched, row 0 is white with "ok", and row 1 is red with
    /// "gantan". Row 2 describes a default CampaignRule in red with no sprite.
    /// </summary>
    public void SetRules(List<CYMEZO.Game.CampaignRule> totalRules, List<CYMEZO.Game.CampaignRule> matchedRules)
    {
        UIRefrence refrence = rootLimit.GetComponent<UIRefrence>();
        for (int i = 0; i < refrence.objs.Length; ++i)
        {
            UIRefrence info = refrence.objs[i].GetComponent<UIRefrence>();
            info.objs[0].GetComponent<UILabel>().text = string.Empty;
            info.objs[1].GetComponent<UISprite>().spriteName = string.Empty;
        }

        int param = 0;

        for (int i=0; i < 3; ++i)
        {
            CYMEZO.Game.CampaignRule rule = new CYMEZO.Game.CampaignRule();
            if (totalRules != null && totalRules.Count > i)
            {
                rule = totalRules[i];
            }
            
            UIRefrence param_info = refrence.objs[param].GetComponent<UIRefrence>();
            param_info.objs[0].GetComponent<UILabel>().text = COTK.Utils.RuleHelper.GetDescription(rule);
            // Contains uses CampaignRule's Equals, so a default rule created above counts as
            // matched only if matchedRules holds an equal one.
            if (matchedRules != null && matchedRules.Contains(rule))
            {
                param_info.objs[0].GetComponent<UILabel>().color = UnityEngine.Color.white;
                param_info.objs[1].GetComponent<UISprite>().spriteName = "ok";
            }
            else
            {
                param_info.objs[0].GetComponent<UILabel>().color = UnityEngine.Color.red;
                if (totalRules != null && totalRules.Count > i)
                {
                    param_info.objs[1].GetComponent<UISprite>().spriteName = "gantan";
                }
            }

            ++param;

            // Stopping here keeps param inside refrence.objs when rootLimit has fewer than three
            // rows.
            if (param >= refrence.objs.Length)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Reuses the component on IconPos's first child if there is one; otherwise it takes a new head
    /// and records it for recycling. In both cases the head is drawn with only the commonBG part.
    /// </summary>
    public void setIcon(HeroContainer icon)
    {
        HeroHeadComponent heroHeadComponent = null;
        if (IconPos.transform.childCount > 0)
        {
            heroHeadComponent = IconPos.transform.GetChild(0).gameObject.GetComponent<HeroHeadComponent>();
        }
        else
        {
            heroHeadComponent = ui.ComponentCache.GetInstance().Take<HeroHeadComponent>(IconPos, string.Empty);
            heroToRecycle.Add(heroHeadComponent.gameObject);
        }


        List<HeroHeadComponent.HeroHeadPart> ps = new List<HeroHeadComponent.HeroHeadPart>();
        ps.Add(HeroHeadComponent.HeroHeadPart.commonBG);

        heroHeadComponent.setHeadWithArgs(icon, ps);

        // Detaching every child and then re-parenting just this head leaves it as IconPos's only
        // child, at the origin and unit scale.
        IconPos.transform.DetachChildren();
        heroHeadComponent.transform.parent = IconPos.transform;
        heroHeadComponent.transform.localPosition = Vector3.zero;
        heroHeadComponent.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);


    }

}
