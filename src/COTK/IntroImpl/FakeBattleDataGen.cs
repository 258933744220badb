/*
 * Implements IStepFaker with empty StepInto and StepOver bodies, so entering or leaving a step
 * changes nothing.
 */
using OBRONEX.IntroSystem;

namespace COTK.IntroImpl
{
    public class FakeBattleDataGen : IStepFaker
    {
        public FakeBattleDataGen() { }

        #region IStepFaker implementation

        public void StepInto() { }
        public void StepOver() { }

        #endregion
    }
}
