using System;
using System.Linq;
using COTK.Views;
using CYMEZO.Game;
using DrasaNia.Framework;
using model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tavern's draws and the limited gacha, by the Player's typed lines from the main city, against the server
    /// stand-in.
    /// </summary>
    public class GachaTests
    {
        const string ANCHOR = "UIRoot/UICamera/Anchor center/";
        const string VILLAGE = ANCHOR + "FarmMenuControl/villagePanel";
        const string TAVERN = ANCHOR + "uiGachaPanel(Clone)";
        const string LIMITED = ANCHOR + "UIActivityGachaMenu(Clone)";

        [Fact]
        public void TheTavernDrawsOnceFreeOncePaidAndTenAndTheHeroesJoinTheList()
        {
            using (Playing game = new Playing())
            {
                Enter(game);
                Gamer made = GameServer.World.FindGamer(game.User);
                LocalGamer gamer = LocalCache.Gamer;
                UIGachaMenu menu = OpenTavern(game);
                int heroes = gamer.HeroList.Count;

                // Once free: the diamonds' card, whose next free time then counts down; the hero drawn shows.
                Draw(game, TAVERN + " onGachaGem", heroes + 1);
                Assert.EndsWith(TxtConstants.TXT_NEXTFREE, menu.labelTimeFree.text);
                PopHeroGetMenu pop = null;
                Playing.Until(() => Confirm(game) && (pop = Find<PopHeroGetMenu>(ANCHOR + "PopGetHeroMenu(Clone)")) != null && pop.btnOKRoot.gameObject.activeSelf);
                Assert.Equal(gamer.HeroList.Last().Hero.Data.Name, pop.grid.transform.parent.Find("hero0").GetComponent<HeroHeadComponent>().nameInfo.GetComponent<UILabel>().text);
                Assert.Equal(0, GameValueHelper.Get(gamer.ValueList, GameValueType.RMB));

                // Once paid and ten at a time, for money.
                int money = GameValueHelper.Get(gamer.ValueList, GameValueType.Money);
                Draw(game, TAVERN + " onGachaWineOnce", heroes + 2);
                Draw(game, TAVERN + " onGachaWineTen", heroes + 12);
                int cost = SourceCache<GachaSource>.GetSource(1).CostValue + SourceCache<GachaSource>.GetSource(4).CostValue;
                Assert.Equal(money - cost, GameValueHelper.Get(gamer.ValueList, GameValueType.Money));

                Assert.Equal(made.PvEData.HeroList.Select(h => h.UniqueID), gamer.HeroList.Select(h => h.Hero.UniqueID));
                Assert.Equal(new[] { 1, 1, 0, 1, 0 }, new[] { 1, 2, 3, 4, 5 }.Select(id => gamer.GachaList.Find(g => g.GachaID == id).TotalTimes));
                Assert.Equal((money - cost).ToString(), GameObject.Find(VILLAGE).GetComponent<UIVillage>().labelSilver.text);
            }
        }

        [Fact]
        public void OnceTheFreeDrawIsUsedTheDrawCostsDiamondsAndTooFewAreRefused()
        {
            using (Playing game = new Playing())
            {
                Enter(game);
                Gamer made = GameServer.World.FindGamer(game.User);
                OpenTavern(game);
                Draw(game, TAVERN + " onGachaGem", made.PvEData.HeroList.Count + 1);
                int heroes = made.PvEData.HeroList.Count;
                Gacha gacha = made.ExtraData.GachaList.Find(g => g.GachaID == 2);
                Assert.Equal(gacha.Data.CostValue, gacha.GetCost(1));

                // GachaClickApply: the main city's check shows its prompt and nothing is sent.
                game.Type(TAVERN + " onGachaGem");
                UIGeneralMsgBox box = null;
                Playing.Until(() => (box = Find<UIGeneralMsgBox>(ANCHOR + "UIGeneralMsgBox(Clone)")) != null);
                Assert.Equal(LanguageCache.Get("RMB") + TxtConstants.TXT_NOT_ENGOUGH_RESOURCE, box.stringDesc.GetComponent<UILabel>().text);
                DateTime later = DateTime.Now.AddSeconds(1);
                Playing.Until(() => DateTime.Now > later);
                Assert.Equal(1, gacha.TotalTimes);
                Assert.Equal(heroes, made.PvEData.HeroList.Count);
            }
        }

        [Fact]
        public void TheLimitedGachaDrawsItsPointsOpenItsChestAndItsRankListsTheGamer()
        {
            using (Playing game = new Playing())
            {
                Enter(game);
                LocalGamer gamer = LocalCache.Gamer;
                game.Type(VILLAGE + " onActiveGachaClick");
                UIActivityGachaMenu menu = null;
                Playing.Until(() => (menu = Find<UIActivityGachaMenu>(LIMITED)) != null && menu.labelGemOnce.text == TxtConstants.TXT_FREETOGACHA);
                Assert.Equal("0/10", menu.labelRewardHint.text);

                Draw(game, LIMITED + " onGachaGem", gamer.HeroList.Count + 1);
                Assert.Equal("10/10", menu.labelRewardHint.text);
                Assert.Equal(10, GamerHelper.getLimitGachaSPActivityScore());

                // The chest, earned: its reward comes into the bag and the money.
                int money = GameValueHelper.Get(gamer.ValueList, GameValueType.Money);
                game.Type(LIMITED + " onGachaBoxClick");
                Playing.Until(() => gamer.ItemList.Count(563) == 1);
                Assert.Equal(money + 2000, GameValueHelper.Get(gamer.ValueList, GameValueType.Money));
                Assert.False(GamerHelper.checkRewardCanGet(GamerHelper.getLimitGachaRewardID()));

                game.Type(LIMITED + " onQueryRankClick");
                PopArenaRankMenu rank = null;
                Playing.Until(() => (rank = Find<PopArenaRankMenu>(ANCHOR + "PopArenaRankList(Clone)")) != null && rank.labelSelfRank.text == "1");
                Assert.Equal("10", rank.labelSelfLevel.text);
            }
        }

        /// <summary>
        /// The main city, once its scene switch is over: the switcher's last steps fill the component caches the
        /// draws' lists take their heads from.
        /// </summary>
        static void Enter(Playing game)
        {
            game.EnterMainCity();
            Playing.Until(() => GameObject.Find("SceneSwitcher(Clone)") == null);
        }

        static T Find<T>(string path) where T : Component
        {
            GameObject found = GameObject.Find(path);
            return found != null ? found.GetComponent<T>() : null;
        }

        static UIGachaMenu OpenTavern(Playing game)
        {
            game.Type(VILLAGE + " onGachaClick");
            UIGachaMenu menu = null;
            Playing.Until(() => (menu = Find<UIGachaMenu>(TAVERN)) != null && menu.labelGemGacha.text == TxtConstants.TXT_FREETOGACHA);
            return menu;
        }

        /// <summary>
        /// A draw's typed line, then frames until the game holds that many heroes.
        /// </summary>
        static void Draw(Playing game, string line, int heroes)
        {
            // A moment after the last one: the draws' buttons take no second tap within 1/15 s (doGacha).
            float last = Time.time;
            Playing.Until(() => Time.time - last > 0.1f);
            game.Type(line);
            Playing.Until(() => Confirm(game) && LocalCache.Gamer.HeroList.Count == heroes);
        }

        /// <summary>The show of a good hero drawn, if one is up, confirmed (its button's message).</summary>
        static bool Confirm(Playing game)
        {
            if (Find<GachaShowUIManager>(ANCHOR + "gachaShowUI(Clone)") != null)
            {
                game.Type(ANCHOR + "gachaShowUI(Clone) OnConfirmed");
            }
            return true;
        }
    }
}
