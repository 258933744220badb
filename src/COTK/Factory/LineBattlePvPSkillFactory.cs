/*
 * Creates the skill triggers used in PvP battles. Trigger 3 becomes a FuryTrigger that uses the
 * recorder and selector of the unit's side and registers the unit with that selector. Trigger 1
 * becomes a HitTrigger whose flag is true only for attackers. Every other trigger ID goes to the
 * base factory. Both selectors are enabled and rangeScale is set to 0.5 during construction.
 */
using model;
using model.fury;
using model.skill;
using model.skill.skillImpl;
using UnityEngine;
using COTK.Models;
using COTK.Controllers;
namespace COTK.Factory
{
    public class LineBattlePvPSkillFactory : BattleSkillFactory
    {
        FuryRecorder atkrecorder;
        FuryRecorder defrecorder;
        ISkillSelector defSelector;
        ISkillSelector atkSelector;
        public LineBattlePvPSkillFactory(FuryRecorder atkerRecorder, FuryRecorder deferRecorder, ISkillSelector atkSelector, ISkillSelector defSelector)
        {
            atkrecorder = atkerRecorder;
            defrecorder = deferRecorder;
            this.defSelector = defSelector;
            this.atkSelector = atkSelector;

            atkSelector.SetEnable(true);
            defSelector.SetEnable(true);
			// rangeScale is an inherited field, set here for every skill this factory creates.
			rangeScale = 0.5f;
        }

        protected override ITrigger createTrigger(int triggerID, string[] args, HeroUnitModel model)
        {
            switch (triggerID)
            {
                case 3:
                    int needFury = 0;
                    // The required fury defaults to 0; a fractional value is rounded, so "2.6"
                    // gives 3.
                    if (args.Length >= 1)
                    {
                        needFury = Mathf.RoundToInt(float.Parse(args[0]));
                    }
                    if (model.getGameSide() == GameSide.defencer)
                    {
                        defSelector.addHeroModel(model);
                        return new FuryTrigger(needFury, defrecorder, defSelector, model,0);
                    }
                    else
                    {
                        atkSelector.addHeroModel(model);
                        return new FuryTrigger(needFury, atkrecorder, atkSelector, model,0);
                    }
                    
                case 1:
                    if (model.getGameSide() == GameSide.attacker)
                    {
                        return new HitTrigger(true);
                    }
                    else
                    {
                        return new HitTrigger(false);
                    }
                default:
                    return base.createTrigger(triggerID, args, model);
            }
        }

    }
}
