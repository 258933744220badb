/*
 * Checks the tutorial in three ways: a two-step tutorial built from inline XML and driven by its
 * triggers, with the guide steps it commits read back from the Harness peer; data/'s own tutorial
 * played by a new gamer through Playing, then resumed and finished over later starts; and a gamer
 * with a stage already won, whose tutorial is skipped. Each later start passes the same user id
 * with again set, so the device's persistent files, the local intro record among them, carry over
 * between sessions.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using COTK.Controllers;
using COTK.Controllers.IntroImpl;
using COTK.Helpers;
using COTK.Models;
using CYMEZO.Game;
using CYMEZO.Managers;
using CYMEZO.Scene;
using DrasaNia.Framework;
using model;
using model.hero;
using OBRONEX.IntroSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tutorial built from its XML by IntroductionManagerFactory and wired as GameIniter wires it.</summary>
    public class TutorialTests
    {
        /// <summary>
        /// The tutorial's dialog; DIALOG + " Click" taps it on, as the Player would.
        /// </summary>
        const string DIALOG = "UIRoot/UIDialog(Clone)";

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
            // The wiring follows GameIniter: touch disabling goes through CameraManager's push and
            // pop.
            intro.SetTouchController(new DisableTouch(CameraManager.GetInstance().PushTouchDisable), new EnableTouch(CameraManager.GetInstance().PopTouchDisable));
            // Each step the manager commits is sent as a SetGuideStep request, which is what
            // Harness.Read picks up further down.
            intro.AddCommitStep(step => DataSender.SetGuideStep(step));
            intro.SetIntroRecord(new IntroAssistant());
            // Starts from the first main step of the XML, step 1.
            intro.mainStep = 1;
            intro.IsEnable = true;

            // The "onLogin" trigger starts step 1. Both steps then pass on their own, so finishing
            // needs frames run by Harness.Until.
            Assert.True(intro.UpdateIntro("onLogin"));
            Harness.Until(() => intro.IsMainStepFinished());

            int ticket;
            // The requests arrive in order. Finishing step 1 commits 2, and finishing step 2
            // commits 3. That gives "2" and "3" in VarTable[1] and leaves mainStep at 3.
            RequestData first = Harness.Read(out ticket), second = Harness.Read(out ticket);
            Assert.Equal(MessageCode.SetGuideStep, first.Type);
            Assert.Equal(new[] { "2", "3" }, new[] { first.VarTable[1], second.VarTable[1] });
            Assert.Equal(3, intro.mainStep);
            // The XML has no step 3, so the next trigger finds nothing to run.
            Assert.False(intro.UpdateIntro(IntroductionManager.TRIGGER_NEXT));
        }

        [Fact]
        public void ANewGamerIsGuidedThroughTheTutorialAndALaterLoginResumesItWhereItWasLeft()
        {
            string user;
            // The user id is kept after the using block, so the later starts sign in the same
            // gamer.
            using (Playing game = new Playing())
            {
                // data/'s tutorial: the dialog, the language pack's texts, tapped through.
                game.EnterMainCity();
                Gamer gamer = GameServer.World.FindGamer(game.User);
                Playing.Until(() => GameObject.Find(DIALOG) != null);
                // The dialog shows the third '|'-separated field of the language entry.
                Assert.Equal(LanguageCache.Get("intro1-1").Split('|')[2], GameObject.Find(DIALOG).GetComponent<UIDailog>().content.text);
                game.Type(DIALOG + " Click");
                Assert.Equal(LanguageCache.Get("intro1-2").Split('|')[2], GameObject.Find(DIALOG).GetComponent<UIDailog>().content.text);
                // The fake first battle, with the heroes the tutorial lends, runs by itself in ARENA; its win returns to the
                // main city, the gamer's own heroes back.
                List<HeroContainer> heroes = LocalCache.Gamer.HeroList;
                game.Type(DIALOG + " Click");
                Playing.Until(() => Application.loadedLevel == (int)SceneType.ARENA && LocalCache.battleData.IsTutorial);
                // The tutorial battle swaps in another hero list. The Assert.Same after the win
                // shows that the gamer's own list object comes back.
                Assert.NotSame(heroes, LocalCache.Gamer.HeroList);
                // Frames of 0.1 s let the battle run through quickly. A LastGuideStep of 3 on the
                // server means the battle's step was committed.
                Playing.Until(() => Application.loadedLevel == (int)SceneType.FARM && GameObject.Find("SceneSwitcher(Clone)") == null
                    && gamer.ExtraData.LastGuideStep == 3, 0.1f);
                Assert.Same(heroes, LocalCache.Gamer.HeroList);
                user = game.User;
            }
            // The game closed there: the next login resumes at the focus on the battle button, tapped through the guide's shield.
            using (Playing game = new Playing(user, true))
            {
                game.EnterMainCity();
                // The resumed step puts up the guide's shield instead of the dialog.
                Playing.Until(() => GameObject.Find("UIRoot/shield(Clone)") != null);
                Assert.Null(GameObject.Find(DIALOG));
                game.Type("UIRoot/shield(Clone) OnClick");
                Gamer gamer = GameServer.World.FindGamer(game.User);
                // The battle map opens, and the nickname pop-up with a random name over it; its confirm sets it.
                Playing.Until(() => Playing.Opened("UIBattleMenuMap(Clone)") && Playing.Opened("PopMainNickNameMenu(Clone)")
                    && gamer.ExtraData.LastGuideStep == 5);
                game.Type("UIRoot/UICamera/Anchor center/PopMainNickNameMenu(Clone) onConfirmClick");
                // ModifyNameTimes at 1 and matching names show that the server applied the
                // confirmed name once and the client took it.
                Playing.Until(() => gamer.ExtraData.ModifyNameTimes == 1 && LocalCache.Gamer.Name == gamer.Name);
            }
            // A third start, with the nickname step done: no dialog and no shield should appear.
            using (Playing game = new Playing(user, true))
            {
                game.EnterMainCity();
                Playing.Until(() => GameObject.Find("SceneSwitcher(Clone)") == null);
                Assert.True(GameManager.getInstance().introductionManager.IsMainStepFinished());
                Assert.Null(GameObject.Find(DIALOG));
                Assert.Null(GameObject.Find("UIRoot/shield(Clone)"));
            }
        }

        [Fact]
        public void AGamerWhoHasWonAStageSkipsTheTutorialAtLoginKeptInTheLocalRecordAndItStaysSkipped()
        {
            string user;
            using (Playing game = new Playing())
            {
                // An 8-character slice of a new Guid keeps each run's gamer name distinct.
                Gamer made = GameServer.World.CreateGamer(game.User, "S" + Guid.NewGuid().ToString("N").Substring(0, 8));
                // A won campaign on the server is what makes the login skip the tutorial.
                made.PvEData.CampaignHistoryList.Add(new CampaignHistory { CampaignID = 1, TotalTimes = 1, WinTimes = 1, StarLevel = 3 });
                game.EnterMainCity();
                Playing.Until(() => made.ExtraData.LastGuideStep == IntroductionStep.FINISH + 1);
                // The local record is loaded from the path keyed by the gamer id, and step 100
                // must be among the passed steps.
                IntroAssistant record = ProtobufHelper.loadFrom<IntroAssistant>(made.GamerID + PathConstants.INTROASSIST_PATH);
                Assert.Contains(100, record.stepsPassed);
                user = game.User;
            }
            using (Playing game = new Playing(user, true))
            {
                game.EnterMainCity();
                // On the second start the local record alone keeps the main steps finished.
                Assert.True(GameManager.getInstance().introductionManager.IsMainStepFinished());
                Playing.Until(() => GameObject.Find("SceneSwitcher(Clone)") == null);
                Assert.Null(GameObject.Find(DIALOG));
            }
        }
    }
}
