/*
 * Fury-gated skill trigger in which the cooldown value doubles as the fury cost. The skill fires
 * when its side's fury reaches that cost and both the hero and the selector are ready.
 * ResetTrigger pays the cost by subtracting it from the recorder.
 */
using System;
using COTK.Models;
using model.fury;


namespace model.skill.skillImpl
{
    public class FuryTrigger: CDTrigger
    {
        protected FuryRecorder furyRcrder;
        protected ISkillSelector rander;
        protected HeroUnitModel owner;
        public FuryTrigger (int cd, FuryRecorder recorder, ISkillSelector selector, HeroUnitModel owner, float percent = 0) : base(cd, cd, cd)
        {
            furyRcrder = recorder;
            rander = selector;
            _totalCD = cd;
            this.owner = owner;
        }

        public override bool IsTrigger (HeroUnitModel heroModel, GameEvent evt)
        {
            // A forced skill event bypasses every fury, readiness and selector check.
            if(evt.getName() == EventConstants.EVT_TRIGGER_SKILL)
            {
                return true;
            }
            if (_totalCD <= furyRcrder.getCurrentFury())
            {
                if(heroModel.battleReady && heroModel.GetRestCDTime()<=0.0f)
                {
                    // Passes when there is no selector, when the selector is disabled, or when it
                    // is enabled and its current hero is this owner.
                    if (rander == null || (rander.IsEnable() && (rander.getCurrentModel() == owner)
                                           || !rander.IsEnable()))
                    {
                        if (!GameManager.getInstance().battleManager.IsSkillShowtime)
                        {
                            // A check-only event returns true without resetting the selector, so
                            // only a non-check event resets it.
                            if (rander != null && rander.IsEnable() && evt.getName() != EventConstants.EVT_TRIGGER_CHECK)
                            {
                                rander.Reset();
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public void ProcessTriggeredEffect (IEffect triggered)
        {

        }

        override public void ResetTrigger ()
        {
            if (rander != null)
            {
                rander.Reset();
            }
            if (furyRcrder !=null)
            {
                furyRcrder.addFury(-_totalCD);
            }
        }

        /// <summary>
        /// Fury collected toward the cost, capped at the cost. With a cost of 100, 70 fury gives 70
        /// and 130 fury gives 100; with no recorder the value is 0.
        /// </summary>
        override public int cd
        {
            get
            {
                if (furyRcrder != null)
                {
                    return Math.Min(furyRcrder.getCurrentFury(), _totalCD);
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
