/*
 * Drives menu opening and closing by taps through a Playing session, and one pop manager through
 * Harness without a session. The first two tests enter the main city, type a "path method" line
 * for a village button, then poll with Playing.Until until the expected objects appear or
 * disappear. The third builds an anchor and a PopMainAboutManager by hand, calls open and waits
 * for the view it makes. Every check finds objects by scene path, so these paths must match the
 * hierarchy's names.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        const string ANCHOR = "UIRoot/UICamera/Anchor center";
        const string VILLAGE = ANCHOR + "/FarmMenuControl/villagePanel";

        [Fact]
        public void AVillageButtonOpensItsMenusRealManagerAndViewAndItsCloseButtonClosesIt()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                game.Type(VILLAGE + " onBattleClick");
                GameObject view = null;
                // The view is polled for rather than looked up at once, and the assignment inside
                // the condition keeps the found object for the checks below.
                Playing.Until(() => (view = GameObject.Find(ANCHOR + "/UIBattleMenuPanel(Clone)")) != null);
                // The manager lives on its own root object, apart from its view under the anchor;
                // the check is that the NUIManager found there is the concrete battle manager.
                Assert.IsType<UIBattleMenuManager>(GameObject.Find("battleMenuControl(Clone)").GetComponent<NUIManager>());
                Assert.IsType<UIBattleMenu>(view.GetComponent<UIComponent>());

                game.Type(ANCHOR + "/UIBattleMenuPanel(Clone) onCloseClick");
                // Closing is done only when both the manager's root and its view are gone.
                Playing.Until(() => GameObject.Find("battleMenuControl(Clone)") == null && GameObject.Find(ANCHOR + "/UIBattleMenuPanel(Clone)") == null);
            }
        }

        [Fact]
        public void AButtonLockedForTheGamersLevelShowsItsLockMessageAndOpensNothing()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                game.Type(VILLAGE + "/btn1Arena OnClick");

                MessageTip tip = GameObject.Find(ANCHOR + "/messageTips(Clone)").GetComponent<MessageTip>();
                // The tip must show the unlock config's message for this button, and the next
                // check rules out both sides being empty.
                Assert.Equal(model.GameManager.getInstance().getConfig().GetButtonUnlockConfig().GetConditionUnlockInfo("btn1Arena"), tip.label.text);
                Assert.NotEqual(string.Empty, tip.label.text);
                Assert.Null(GameObject.Find("arenaMenuControl(Clone)"));
            }
        }

        [Fact]
        public void APopManagersOpenPutsItsViewUnderTheAnchorAndWiresIt()
        {
            Harness.Start();
            GameObject anchor = new GameObject("PopAnchor");
            PopMainAboutManager manager = new GameObject("PopMainAboutControl").AddComponent<PopMainAboutManager>();
            // The anchor is set before open, since the test expects the view to be parented under
            // it.
            manager.anchor = anchor.transform;

            // The view is polled for until it is under the anchor and reports itself opened.
            manager.open(null);
            PopMainSettingMenu menu = null;
            Harness.Until(() => (menu = anchor.GetComponentInChildren<PopMainSettingMenu>()) != null && menu.isOpenedUI());

            Assert.NotNull(menu);
            Assert.Same(anchor.transform, menu.transform.parent);
            Assert.True(menu.isOpenedUI());
        }
    }
}
