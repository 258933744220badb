using System.Xml;
using COTK.Controllers;
using COTK.Controllers.IntroImpl;
using CYMEZO.Game;
using CYMEZO.Managers;
using DrasaNia.Framework;
using model;
using OBRONEX.IntroSystem;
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
    }
}
