using System.Xml;
using COTK.Controllers;
using COTK.Controllers.IntroImpl;
using CYMEZO.Game;
using CYMEZO.Managers;
using DrasaNia.Framework;
using model;
using OBRONEX.IntroSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tutorial built from its XML by IntroductionManagerFactory and wired as GameIniter wires it.</summary>
    public class TutorialTests
    {
        [Fact]
        public void FinishingAMainStepCommitsTheNextStepAndRunsOnToTheFollowingOne()
        {
            Harness.SignedIn();
            var doc = new XmlDocument();
            // Two main steps, each passing through at once while scene 0 is loaded.
            doc.LoadXml("<config><step id=\"1\" mainStep=\"1\" needRecord=\"1\"><action triggerCondition=\"3:0\" steps=\"6:0\" isKeyStep=\"1\"/></step>"
                + "<step id=\"2\" mainStep=\"1\" needRecord=\"1\"><action triggerCondition=\"3:0\" steps=\"6:0\" isKeyStep=\"1\"/></step></config>");
            IntroductionManager intro = IntroductionManagerFactory.CreateIntroductionManager(doc, null);
            GameManager.getInstance().introductionManager = intro;
            intro.SetTouchController(new DisableTouch(CameraManager.GetInstance().PushTouchDisable), new EnableTouch(CameraManager.GetInstance().PopTouchDisable));
            intro.AddCommitStep(step => DataSender.SetGuideStep(step));
            intro.SetIntroRecord(new IntroAssistant());
            intro.mainStep = 1;
            intro.IsEnable = true;

            Assert.True(intro.UpdateIntro("onLogin"));
            Harness.Until(() => intro.IsMainStepFinished());

            int ticket;
            RequestData first = Harness.Read(out ticket), second = Harness.Read(out ticket);
            Assert.Equal(MessageCode.SetGuideStep, first.Type);
            Assert.Equal(new[] { "2", "3" }, new[] { first.VarTable[1], second.VarTable[1] });
            Assert.Equal(3, intro.mainStep);
            Assert.False(intro.UpdateIntro(IntroductionManager.TRIGGER_NEXT));
        }

        [Fact]
        public void ANewGamerIsGuidedToTheBattleMapAndItsNicknameAndAFinishedTutorialDoesNotComeAgain()
        {
            string user;
            using (Playing game = new Playing())
            {
                // data/'s tutorial: the focus on the battle button; the player taps it through the guide's shield.
                game.EnterMainCity();
                Playing.Until(() => GameObject.Find("UIRoot/shield(Clone)") != null);
                game.Type("UIRoot/shield(Clone) OnClick");
                Gamer gamer = GameServer.World.FindGamer(game.User);
                // The battle map opens, and the nickname pop-up with a random name over it; its confirm sets it.
                Playing.Until(() => CampaignTests.Opened("UIBattleMenuMap(Clone)") && CampaignTests.Opened("PopMainNickNameMenu(Clone)")
                    && gamer.ExtraData.LastGuideStep == 3);
                game.Type("UIRoot/UICamera/Anchor center/PopMainNickNameMenu(Clone) onConfirmClick");
                Playing.Until(() => gamer.ExtraData.ModifyNameTimes == 1 && LocalCache.Gamer.Name == gamer.Name);
                user = game.User;
            }
            using (Playing game = new Playing(user, true))
            {
                game.EnterMainCity();
                Playing.Until(() => GameObject.Find("SceneSwitcher(Clone)") == null);
                Assert.True(GameManager.getInstance().introductionManager.IsMainStepFinished());
                Assert.Null(GameObject.Find("UIRoot/shield(Clone)"));
            }
        }
    }
}
