/*
 * Shows a rival's profile popup. open unpacks a five-entry argument list: the rival, a challenge
 * callback, whether to show the challenge button, a power text and a display type. It then loads
 * the menu prefab plus a small and a big hero-head prefab, each reported through its own
 * instantiate callback. Because these callbacks may arrive in any order, each sets a flag, and
 * Update fills the data only once all three flags and needRefresh are set, clearing needRefresh so
 * this happens once. hide and reopen move the menu off-screen and back instead of deactivating it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using utils;
using model;
using model.hero;
using CYMEZO.Game;

    public class PopArenaRivalPanel : PopManager
    {
        protected const string UI_PREFAB = "PopArenaRivalMenu";
        protected const string HEROITEM_PREFAB = "heroSmallHeadPrefab";
        protected const string HEROBIGITEM_PREFAB = "heroHeadPrefab";
        protected PopArenaRivalMenu menu;
        protected HeroHeadPrefab heroList;
        protected GameObject[]   heroItems;
        protected GameObject window;

        protected HeroHeadPrefab heroBigList;
        protected GameObject[]   heroBigItems;

        protected bool needRefresh = false;
        protected bool MenuLoaded = false;
        protected bool HeadLoaded = false;

		protected bool HeadBigLoaded = false;

        private ArenaGamerDisplay target;
        private OnEvent buttonChallengeClick;
		private string power;
		private bool isChallenge = true;
		//0, 1, 2 全服排行榜等级|神将战力   竞技场  
		private int type = 2;
        public override void destory(object arg)
        {
            if (heroList != null)
            {
                heroList.close();
            }
            if (heroBigList != null)
            {
                heroBigList.close();
            }
            if (menu != null)
            {
                menu.close();
            }
            GameObject.Destroy(this.gameObject);
        }
        public override void open(object arg)
        {
            if (arg != null)
            {
                // The list needs at least five entries; a null entry leaves its default, so the
                // challenge button shows and the arena layout (type 2) is used.
                List<object> list = (List<object>)arg;
                if (list[0] != null)
                {
                    target = (ArenaGamerDisplay)list[0];
                }
                if (list[1] != null)
                {
                    buttonChallengeClick = (OnEvent)list[1];
                }
				if (list[2] != null)
				{
					isChallenge = (bool)list[2];
				}
				if(list[3] != null)
				{
					power = (string)list[3];
				}
				if(list[4] != null)
				{
					type = (int)list[4];
				}
            }
            // The three prefab names and the three instantiate callbacks are listed in the same
            // order.
            ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB, HEROITEM_PREFAB, HEROBIGITEM_PREFAB }, new ui.OnOpenComplete(this.onOpenCompleted),
				new ui.OnInstantiateOver[] { new ui.OnInstantiateOver(this.onInstantiated), new ui.OnInstantiateOver(this.onHeroItemInstantiated), new ui.OnInstantiateOver(this.onHeroBigItemInstantiated) }, anchor, true);
        }

        public override void reopen(object arg)
        {
            if (menu != null)
            {
                menu.transform.localPosition = Vector3.zero;
            }
        }

        public override void hide(object arg)
        {
            if (menu != null)
            {
                // A y offset of 3000 pushes the menu out of view; reopen puts it back at the local
                // origin.
                menu.transform.localPosition = new Vector3(0, 3000, 0);
            }
        }
        void Update()
        {
            if (needRefresh && MenuLoaded && HeadLoaded && HeadBigLoaded)
            {
                initData();
                initFormation();
                needRefresh = false;
            }
        }
        void onOpenCompleted(GameObject go)
        {
        }
        void onHeroItemInstantiated(GameObject heroItem)
        {
            if (heroItem != null)
            {
                heroList = heroItem.GetComponent<HeroHeadPrefab>();
                // atlasPrefab holds the head templates, and only element 0 is cloned later.
                heroItems = heroList.atlasPrefab;
                HeadLoaded = true;
            }
        }
        void onHeroBigItemInstantiated(GameObject heroItem)
        {
            if (heroItem != null)
            {
                heroBigList = heroItem.GetComponent<HeroHeadPrefab>();
                heroBigItems = heroBigList.atlasPrefab;
                HeadBigLoaded = true;
            }
        }
        void onInstantiated(GameObject window)
        {
            this.window = window;
            if (this.window != null)
            {
                menu = this.window.GetComponent<PopArenaRivalMenu>();
                menu.registerCloseClick(close);
                menu.registerChallengeClick(onChallengeClick);

                MenuLoaded = true;

                needRefresh = true;

				if(isChallenge)
				{
					NGUItools.ShowGameObject(menu.buttonChallenge, true);
				}
				else{
					NGUItools.ShowGameObject(menu.buttonChallenge, false);
				}

				NGUItools.ShowGameObject(menu.labelFormation, false);
				NGUItools.ShowGameObject(menu.labelDefenceFormation, false);
				// Any type other than 0 or 1 falls through to the arena layout with the
				// defence-formation label.
				if(type == 0)
				{
					//全服排行榜 等级 阵容
					NGUItools.ShowGameObject(menu.labelFormation, true);
					menu.setRankName (model.TxtConstants.TXT_RANKNAMELEVEL);
				}
				else if(type == 1)
				{
					//全服排行榜 神将战力显示 
					NGUItools.ShowGameObject(menu.labelFormation, true);
					menu.setRankName (model.TxtConstants.TXT_RANKNAMEPOWER);
				}
				else
				{
					//竞技场模块显示
					NGUItools.ShowGameObject(menu.labelDefenceFormation, true);
					menu.setRankName (model.TxtConstants.TXT_RANKNAMEARENA);
				}

                // The fields start blank; Update's initData and initFormation fill them after the
                // head prefabs have also loaded.
                menu.setName(string.Empty);
                menu.setRank(string.Empty);
				menu.setPower(string.Empty);
                menu.setLevel(string.Empty);
            }
        }
        private void initData()
        {
            if (menu != null)
            {
                // Clones the first big-head template and shows the leader of the rival's battle
                // list as the icon.
                GameObject go = UnityEngine.Object.Instantiate(heroBigItems[0]) as GameObject;
                if (go != null)
                {
                    HeroHeadComponent hero = go.GetComponent<HeroHeadComponent>();
                    HeroContainer heroContainer = HeroHelper.GetHeroListLeaderByBattleInfo(target.BattleHeroList);
                    hero.setHeadWithArgs(heroContainer, null);
                    // The icon's collider is disabled so the head does not respond to clicks.
                    go.collider.enabled = false;
                    menu.setIcon(go);
                }
                menu.setName(target.Name);
                // Appending an empty string turns the numeric rank into text, e.g. 15 becomes
                // "15".
                menu.setRank(target.Rank + "");
            }
        }
        private void initFormation()
        {
            if (menu != null)
            {
                // One small head is cloned per hero in the battle list, kept in list order, and
                // handed to the menu to lay out.
                List<HeroContainer> FormationList = HeroHelper.GetHeroListByBattleInfo(target.BattleHeroList);
                List<GameObject> items = new List<GameObject>();
                foreach (HeroContainer c in FormationList)
                {
                    GameObject go = UnityEngine.Object.Instantiate(heroItems[0]) as GameObject;
                    HeroHeadComponent hero = go.GetComponent<HeroHeadComponent>();
                    hero.setHero(c);
                    items.Add(go);
                }
                menu.updateFormation(items);
                // power is the text passed to open, not a value computed from the formation.
                menu.setPower(power);
                menu.setLevel(target.Level + "");
            }
        }
        private void onChallengeClick(object arg)
        {
            if (buttonChallengeClick != null)
            {
                // The callback receives the rival record rather than the click argument.
                buttonChallengeClick(target);
            }
        }
    }
