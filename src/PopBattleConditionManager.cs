/*
 * Shows the pre-battle condition popup for a campaign battle: it checks the heroes of the player's
 * current formation against the campaign rules and lets the player change formation or start the
 * challenge. Callers supply rules, battle text, cost and drops through SetLegendInfo, SetCondition
 * and setDropList. open loads the menu prefab, onInstantiated marks it loaded, and a later Update
 * fills it once. When the challenge check passes, the manager binds itself to ClientNotifier and
 * runs the caller's callback; the BattleLoaded observer then unbinds it and switches to the arena
 * scene.
 */
using COTK;
using model;
using model.hero;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.Scene;
using CYMEZO.UIData;
using DrasaNia.Framework;

public class PopBattleConditionManager : PopManager
{

    protected const string UI_PREFAB = "PopBattleConditionMenu";

    protected PopBattleConditionMenu menu;

    protected GameObject window;

    /// <summary>
    /// Update polls these two flags, so the menu is filled only after the prefab exists and a
    /// refresh was asked for. needRefresh is then cleared, so the fill runs once per request.
    /// </summary>
    protected bool needRefresh = false;
    protected bool MenuLoaded = false;
    private bool isChallenge = true;

    private OnEvent buttonChallengeClick;
    private OnEvent buttonChangeClick;

    private Action _onChallengeClick;

    private Action _onBattleLoaded;

    /// <summary>
    /// Campaign rules compared against the formation; null skips rule filtering in InitFormation
    /// and makes onChallengeClick do nothing.
    /// </summary>
    private List<CampaignRule> rules;

    private int battleID = 0;
    private string battleName = string.Empty;
    private string battleDesc = string.Empty;
    private GameValue battleCost;

    List<ItemDrop> heroDropList = new List<ItemDrop>();
    List<ItemDrop> equipDropList = new List<ItemDrop>();
    List<int> dropList = new List<int>();

    public override void destory(object arg)
    {
        heroDropList.Clear();
        equipDropList.Clear();
        dropList.Clear();

        if (menu != null)
        {
            menu.close();
        }

        GameObject.Destroy(gameObject);
    }

    public override void open(object arg)
    {
        string[] name = new string[1] { UI_PREFAB };
        ui.OnInstantiateOver[] func = new ui.OnInstantiateOver[1]{onInstantiated};
        ui.UIManager.getInstance().openUI(name, onOpenCompleted, func, anchor);

    }

    /// <summary>
    /// Used when coming back from the formation screen: it hides the main menu's other and head
    /// bars, reactivates the menu and rebuilds the formation view from the current formation.
    /// </summary>
    public override void reopen(object arg = null)
    {
        UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
        UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);

        if (menu != null)
        {
            menu.gameObject.SetActive(true);
        }

        InitFormation();
    }

    public override void hide(object arg = null)
    {
        if (menu != null)
        {
            menu.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (needRefresh && MenuLoaded)
        {
            initData();
            InitFormation();
            needRefresh = false;
        }
    }

    // 打开界面交互结束回调
    private void onOpenCompleted(GameObject go)
    {
       
    }

    // 资源加载成功回调
    private void onInstantiated(GameObject window)
    {
        // Keeps the window, wires the close, challenge and change clicks to this manager, and
        // blanks the name, description and cost labels until Update fills them from the stored
        // battle data.
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopBattleConditionMenu>();
            menu.registerCloseClick(this.close);
            menu.registerChallengeClick(onChallengeClick);
            menu.registerChangeClick(onChangeClick);

            MenuLoaded = true;

            needRefresh = true;
            menu.setName(string.Empty);
            menu.setDescName(string.Empty);
            menu.setCostNum(string.Empty);
        }
    }

    private void initData()
    {
        if (menu != null)
        {

        }
    }


    public void registerChallengeClick(Action onChallengeClick)
    {
        _onChallengeClick = onChallengeClick;
    }

    private void onChallengeClick(object arg)
    {
        if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughHeroRoom())
        {
            return;
        }

        List<FormationHero> formationHeroList = HeroHelper.GetFormationHeroList(LocalCache.Gamer, LocalCache.Gamer.CurrentFormationID);
        List<KeyValuePair<HeroContainer, bool>> containerList = new List<KeyValuePair<HeroContainer, bool>>();
        List<Hero> compareList = new List<Hero>();
        // Collects the Hero behind each formation slot by matching UniqueID in the player's hero
        // list; every formation hero is expected to have an entry there.
        foreach (var item in formationHeroList)
        {
            var fmtHero = item;
            var container = LocalCache.Gamer.HeroList.Find(u => u.Hero.UniqueID == fmtHero.HeroUniqueID);
            compareList.Add(container.Hero);
        }

        List<Hero> okList = null;
        List<CampaignRule> failList = new List<CampaignRule>();
        if (rules != null)
        {
            okList = CYMEZO.Game.CampaignHelper.Filter(rules, compareList, out failList);
        }
        // Goes on only when rules were set and Filter's fail list holds one entry per rule; with
        // null rules the click does nothing.
        if (rules != null && failList.Count == rules.Count)
        {
            // Binding before the callback lets the BattleLoaded notification that follows reach
            // LegendEnter.
            ClientNotifier.Instance().Bind<PopBattleConditionManager>(this);

            if (_onChallengeClick != null) 
            {
                _onChallengeClick();
            }
        }
        else
        {

        }
    }

    /// <summary>
    /// Runs on BattleLoaded after the binding made in onChallengeClick; it unbinds first so later
    /// events stop reaching this manager, then stops the connecting indicator and loads the arena
    /// scene.
    /// </summary>
    [Observer(NotifyType.BattleLoaded)]
    public void LegendEnter(GameEvent evt)
    {
        ClientNotifier.Instance().Unbind<PopBattleConditionManager>(this);

        WaitingManager.getInstance().StopConnecting();

        SceneManager.getInstence().loadScene(CYMEZO.Scene.SceneType.ARENA);

    }

    private void onChangeClick(object arg)
    {

        Debug.Log("change formation");
        // The popup is hidden before the formation window is pushed; OnFormationSetted and
        // OnUIBack are passed in the argument array, and both bring the popup back through reopen.
        hide(null);
        MainUIManager.getInstence().pushWindows("prefabs/menuControl/formationMenuControl", new object[] { (OnEvent)this.OnFormationSetted, null, false, 1, (OnEvent)this.OnUIBack });
    }

    private void OnUIBack(object arg)
    {
        reopen(null);
    }

    private void OnFormationSetted(object arg)
    {

        MainUIManager.getInstence().popWindows("prefabs/menuControl/formationMenuControl");
        reopen(null);
        // After the formation window is popped and the menu reactivated, the panel's draw calls
        // are rebuilt so the new formation is redrawn.
        menu.gameObject.GetComponent<UIPanel>().RebuildAllDrawCalls();
    }

    public void SetLegendInfo(List<CampaignRule> rules, int battleID, string battleName, string battleDescription, GameValue battleCost)
    {
        this.rules = rules;
        this.battleID = battleID;
        this.battleName = battleName;
        this.battleDesc = battleDescription;
        this.battleCost = battleCost;
    }

    public void SetCondition(List<CampaignRule> rules)
    {
        this.rules = rules;
    }

    public void setDropList(List<ItemDrop> heroDropList, List<ItemDrop> equipDropList, List<int> dropList)
    {
        // ToList stores copies, so later changes to the caller's lists do not alter what the popup
        // shows.
        this.heroDropList = heroDropList.ToList();
        this.equipDropList = equipDropList.ToList();
        this.dropList = dropList.ToList();
    }

    /// <summary>
    /// Pairs each formation hero with whether Filter kept it, shows the rules with their failures,
    /// then sets the go button, boss icon, labels, cost and drop grid from the stored battle data.
    /// Nothing happens until the menu exists.
    /// </summary>
    private void InitFormation()
    {
        if (menu != null)
        {
            List<FormationHero> formationHeroList = HeroHelper.GetFormationHeroList(LocalCache.Gamer, LocalCache.Gamer.CurrentFormationID);
            List<KeyValuePair<HeroContainer, bool>> containerList = new List<KeyValuePair<HeroContainer, bool>>();
            List<Hero> compareList = new List<Hero>();
            foreach (var item in formationHeroList)
            {
                var fmtHero = item;
                var container = LocalCache.Gamer.HeroList.Find(u => u.Hero.UniqueID == fmtHero.HeroUniqueID);
                compareList.Add(container.Hero);
            }
            List<CampaignRule> failList = null;
            // Without rules every hero starts in okList, so each pair below is marked true and
            // failList stays null; for example three heroes and no rules give three true entries.
            List<Hero> okList = new List<Hero>(compareList);
            if(rules != null)
            {
                okList = CYMEZO.Game.CampaignHelper.Filter(rules, compareList, out failList);
            }
            foreach (var item in formationHeroList)
            {
                var fmtHero = item;
                var container = LocalCache.Gamer.HeroList.Find(u => u.Hero.UniqueID == fmtHero.HeroUniqueID);
                containerList.Add(new KeyValuePair<HeroContainer, bool>(container, okList.Contains(container.Hero)));
            }

            menu.SetFormation(containerList);

            menu.SetRules(rules, failList);

            FormationGroup curGroup = LocalCache.Gamer.FormationGroupList.Find(g => g.Group == LocalCache.Gamer.CurrentFormationID);
            if(curGroup != null)
            {
                FormationSource fmtyIdSrc = SourceCache<FormationSource>.GetSource(curGroup.FormationID);
                if (fmtyIdSrc != null)
                {
                    menu.setFormationName(fmtyIdSrc.Name);
                }
            }

            // The go button is enabled only when rules have been supplied and every rule is in
            // the fail list, matching the check in onChallengeClick.
            if(rules != null && rules.Count == failList.Count)
            {
                menu.SetGoButtonEnable(true);
            }
            else
            {
                menu.SetGoButtonEnable(false);
            }

            HeroContainer container2 = CampaignHelper.getBattleBoss(battleID);

            if (container2 !=null  )
            {
                menu.setIcon(container2);
            }
            menu.setName(battleName);
            menu.setDescName(battleDesc);
            if (battleCost != null)
            {
                // The resource icon is picked by using the cost type's integer value as an index
                // into MenuData.ResName, and the cost value is shown as text; with no cost, the
                // label keeps the empty text set in onInstantiated.
                menu.ResIcon.GetComponent<UISprite>().spriteName = MenuData.ResName[(int)battleCost.Type];
                menu.setCostNum(battleCost.Value + string.Empty);
            }

            // The middle grid appears when there is at least one hero or equipment drop; dropList
            // alone does not show it.
            if(heroDropList.Count > 0 || equipDropList.Count > 0)
            {
                menu.showMidGrid(true);
                menu.setDropList(heroDropList, equipDropList, dropList);
            }
            else
            {
                menu.showMidGrid(false);
            }
        }
    }
}
