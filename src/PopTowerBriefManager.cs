/*
 * Drives the tower floor briefing popup: the player's current formation, the rival team, the
 * floor's rules and a challenge button. open stores the rival index and challenge callback, and
 * once the prefab is instantiated the next Update fills the menu through InitFormation.
 * InitFormation loads the tower's rule list into rules, which onChallengeClick later checks, so a
 * challenge only passes after the menu has been filled. hide deactivates the menu and recycles its
 * heroes, and reopen shows it again and rebuilds it.
 */
using UnityEngine;
using ui;
using model.hero;
using System.Collections.Generic;
using System;
using System.Linq;
using utils;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;

public class PopTowerBriefManager : PopManager {
    protected const string UI_PREFAB = "PopTowerBriefMenu";
    protected PopTowerBriefMenu menu;
    protected GameObject window = null;
    protected bool MenuLoaded = false;
    protected bool needRefresh = false;
	
	private bool isChallenge = true;
	private OnEvent buttonChallengeClick = null;
	private OnEvent buttonChangeClick = null;
	private string battleName = string.Empty;
	private string battleDesc = string.Empty;
	
	private OnEvent _onChallengeClick = null;
	private Action _onBattleLoaded = null;

	private List<CampaignRule> rules;
	private int battleID;
	private GameValue battleCost;
    private int index;

    public PopTowerBriefManager()
    {
    }
    
    //自己销毁自己
    public override void destory (object arg)
    {
        if(menu != null)
        {
            menu.close();
        }
        
        GameObject.Destroy(gameObject);
    }
    
    //自己打开自己
    public override void open (object arg)
    {
        if (arg != null) {
            // Position 0 is the index into the tower's BattleGamerList and position 1 the callback
            // that receives that index; the list needs at least two entries.
            List<object> l = (List<object>)arg;
            if(l[0] != null)
            {
                index = (int)l[0];
            }

            if(l[1] != null)
            {
                _onChallengeClick = (OnEvent)l[1];
            }
        }


        string[] uis = { UI_PREFAB };
        ui.OnInstantiateOver[] eventList = { new ui.OnInstantiateOver (onInstantiated) };
        ui.UIManager.getInstance ().openUI (uis, onOpenCompleted, eventList, anchor,true);
    }

	public override void reopen(object arg)
	{
		if(menu != null)
		{
			menu.gameObject.SetActive(true);
		}
		
		InitFormation();
	}

    public override void hide(object arg)
    {
        if (menu != null)
        {
            menu.gameObject.SetActive(false);
        }

		// Heroes are recycled only once the menu exists, like the check above.
		if (menu != null) menu.RecycleHeroes ();
    }

    /// <summary>
    /// The refresh runs here rather than in onInstantiated, so it happens once on the frame after
    /// the menu is loaded, and then the flag is cleared.
    /// </summary>
    void Update(){
        if (needRefresh && MenuLoaded)
        {
            initData();
            InitFormation();
            needRefresh = false;
        }

    }

    private void onOpenCompleted (GameObject go)
    {
    }

    private void onInstantiated (GameObject window)
    {
        this.window = window;
        if (this.window != null) {
            menu = this.window.GetComponent<PopTowerBriefMenu>();
            menu.registerCloseClick(close);
            menu.registerChallengeClick(onChallengeClick);
            menu.registerChangeClick(onChangeClick);
            MenuLoaded = true;
            needRefresh = true;

			// Name and level start empty until InitFormation sets the rival's values.
			menu.setName (string.Empty);
			menu.setLevel (string.Empty);
		}
    }
    
    private void initData()
    {
        if(menu != null)
        {
        }
    }

	private void onChallengeClick(object arg)
	{
        // Stops before anything else when the main menu reports too little hero room.
        if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughHeroRoom(0))
        {
            return;
        }

        List<FormationHero> fmtHeroList = HeroHelper.GetFormationHeroList(LocalCache.Gamer, LocalCache.Gamer.CurrentFormationID);
        List<KeyValuePair<HeroContainer, bool>> list = new List<KeyValuePair<HeroContainer, bool>>();
        List<Hero> _heroList = new List<Hero> ();
        List<HeroContainer> containerList = new List<HeroContainer> ();
        foreach (FormationHero fmtHero in fmtHeroList) {
            FormationHero fmtHero1 = fmtHero;
            // Each formation slot is matched to the owned hero with the same unique ID.
            HeroContainer container = LocalCache.Gamer.HeroList.Find(u => u.Hero.UniqueID == fmtHero1.HeroUniqueID);
            _heroList.Add (container.Hero);
            containerList.Add (container);
        }

        // filter
        List<Hero> filteredList = null;
        List<CampaignRule> triggeredRuleList = new List<CampaignRule>();
        int towerID = LocalCache.Gamer.TowerData.TowerID;
        if (rules!=null)  
            filteredList = CYMEZO.Game.CampaignHelper.Filter(rules, _heroList, out triggeredRuleList);

        // The challenge goes ahead only if a rule list was loaded and every rule is triggered by
        // the formation, and then only if all formation heroes are alive; otherwise a tip about
        // dead heroes is shown. With no rules loaded nothing happens.
        if (rules!=null && triggeredRuleList.Count == rules.Count)
        {
            if (HeroUtils.checkAllHeroAlive(containerList))
            {
                if(_onChallengeClick != null)
                {
                    _onChallengeClick(index);
                }
            }else
            {
                TipsManager.GetInstance().ShowTips(model.TxtConstants.TXT_TOWERHERODEAD);
            }
        }
	}
	
	private void onChangeClick(object arg)
	{
		Debug.Log("change formation");
		// Pushes the tower formation window; OnFormationSetted pops it again once a formation is
		// chosen.
		MainUIManager.getInstence().pushWindows(
			"prefabs/menuControl/formationTowerMenuControl",
			new object[]{
			new OnEvent(OnFormationSetted),
			null,
            false,
			1,
			new OnEvent(OnUIBack),});
    }
    
    private void OnUIBack(object arg){}

    private void OnFormationSetted(object arg)
    {
        MainUIManager.getInstence().popWindows("prefabs/menuControl/formationTowerMenuControl", null, true);
    }

	private void InitFormation(){
		if (menu != null) {
			int towerID = LocalCache.Gamer.TowerData.TowerID;
			TowerSource towerSource = 
				new List<TowerSource> (SourceCache<TowerSource>.GetSourceList ()).Find (t => t.TowerID == towerID);
			if (towerSource != null) {
				rules = towerSource.RuleList;
			}
			BattleGamer BattleGamer = LocalCache.Gamer.TowerData.BattleGamerList [index];
			List<FormationHero> fmtHeroList = HeroHelper.GetFormationHeroList(LocalCache.Gamer, LocalCache.Gamer.CurrentFormationID);
			List<KeyValuePair<HeroContainer, bool>> list = new List<KeyValuePair<HeroContainer, bool>>();
			List<Hero> _heroList = new List<Hero> ();
			foreach (FormationHero fmtHero in fmtHeroList) {
				FormationHero fmtHero1 = fmtHero;
				HeroContainer container = LocalCache.Gamer.HeroList.Find (u => u.Hero.UniqueID == fmtHero1.HeroUniqueID);
				_heroList.Add (container.Hero);
			}
			// filter
			List<Hero> filteredList = new List<Hero> (_heroList);
			List<CampaignRule> triggeredRuleList = null;
			if(rules!=null)
				filteredList = CYMEZO.Game.CampaignHelper.Filter(rules, _heroList, out triggeredRuleList);
			// show
			foreach (FormationHero fmtHero in fmtHeroList) {
				FormationHero fmtHero1 = fmtHero;
				HeroContainer container = LocalCache.Gamer.HeroList.Find (u => u.Hero.UniqueID == fmtHero1.HeroUniqueID);
				// Each formation hero is paired with whether the rule filter kept it.
				list.Add (new KeyValuePair<HeroContainer, bool> (container, filteredList.Contains (container.Hero)));
			}
			
			menu.SetFormation (list, menu.FormationGrid);
			
			
			// formation name
			FormationGroup currentFormationGroup = LocalCache.Gamer.FormationGroupList.Find(g => g.Group == LocalCache.Gamer.CurrentFormationID);
			if (currentFormationGroup != null) {
				FormationSource formationSource = SourceCache<FormationSource>.GetSource (currentFormationGroup.FormationID);
				if (formationSource != null) {
					menu.setFormationName (formationSource.Name);
				}
			}
			
			// rivals
			// hero level = top5 in hero list
			List<HeroContainer> top5Heroes = HeroHelper.GetHerosByPower (LocalCache.Gamer).Take(5).ToList();
			List<BattleHeroInfo> rivalsheroes = new List<BattleHeroInfo> ();
			List<int> levels = new List<int>();
			foreach(HeroContainer container in top5Heroes){
				levels.Add(container.Hero.Level);
			}
			List<int> displayLevels = new List<int>();
			foreach(BattleHeroInfo info in BattleGamer.HeroInfoList){
				displayLevels.Add(info.Level);
			}
			// The rivals' levels are shifted by an interval computed from the player's top five
			// heroes by power, the rivals' listed levels and the next floor number (current floor
			// plus one).
			int levelInterval = COTK.Helpers.LevelAdjustHelper.AdjustLevel(levels.ToArray(), displayLevels.ToArray(), LocalCache.Gamer.TowerData.CurrentFloor+1);
			
			foreach(BattleHeroInfo hero in BattleGamer.HeroInfoList){
				MobSource mobsource = SourceCache<MobSource>.GetSource(hero.MobID);
				BattleHeroInfo temp = SerializationHelper.DeepClone<BattleHeroInfo>(hero);
				// Each rival is cloned before its level is changed; the level becomes the listed
				// level plus the interval, kept between 1 and the mob's MaxLevel. For example,
				// level 30 with interval -5 and MaxLevel 40 gives 25, while interval +15 gives 40.
				temp.Level = Mathf.Min(mobsource.MaxLevel, Mathf.Max(1, temp.Level + levelInterval));
				rivalsheroes.Add(temp);
			}
			menu.SetRivalFormation(rivalsheroes, menu.RivalFormationGrid, BattleGamer);
			
			// rules
			menu.SetRules(rules, triggeredRuleList);
			// icon
			BattleHeroInfo leaderInfo = BattleGamer.HeroInfoList.Find(h => h.IsLeader);
			// The icon shows the rival marked as leader, or the first rival if none is marked.
			if(leaderInfo == null && BattleGamer.HeroInfoList.Count > 0)
				leaderInfo = BattleGamer.HeroInfoList[0];
			HeroSource leader = HeroHelper.GetHeroByMobID(leaderInfo.MobID);
			if(leader != null) {
				HeroContainer datamodel = HeroUtils.convertToHeroContainer(leader.HeroID, 0,0, null, 0);
				datamodel.Hero.Rank = leaderInfo.Rank;
				datamodel.Hero.Level = leaderInfo.Level;
				if(datamodel != null) {
					menu.setIcon(datamodel);
				}
			}
			
			menu.setName (BattleGamer.Name);
			menu.setLevel (BattleGamer.Level + string.Empty);
			
			menu.setRage (LocalCache.Gamer.TowerData.Energy + string.Empty);
			
			// The go button is enabled only when rules are loaded and every rule is triggered, the
			// same test onChallengeClick applies.
			if (rules != null && rules.Count == triggeredRuleList.Count) {
				menu.SetGoButtonEnable (true);
			} else {
				menu.SetGoButtonEnable (false);
			}
		}
	}
}
