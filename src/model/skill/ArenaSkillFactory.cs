/*
 * Arena battle skill factory that halves the range scale and builds fury triggers bound to each
 * side's fury recorder.
 */
using UnityEngine;
using model.skill;
using model.skill.skillImpl;
using model.fury;

namespace model.skill
{
    public class ArenaSkillFactory : BattleSkillFactory
    {
        private FuryRecorder atkrecorder;
        private FuryRecorder defrecorder;
        private fury.ISkillSelector selector;
        public ArenaSkillFactory(FuryRecorder atkrecorder, FuryRecorder defrecorder)
            :base()
        {
            this.atkrecorder = atkrecorder;
            this.defrecorder = defrecorder;
            // One selector serves the whole factory, so every defender hero with a fury trigger is
            // registered in the same selector.
            selector = new COTK.Controllers.RandomSkillSelector();
            rangeScale = 0.5f;
        }

        public override Skill createSkill(COTK.Models.HeroUnitModel hero, int skillID, int level, COTK.Models.HeroUnitModel filterCenter = null)
        {
            Skill skill = base.createSkill(hero, skillID, level, filterCenter);
            return skill;
        }

        protected override ITrigger createTrigger(int triggerID, string[] args, COTK.Models.HeroUnitModel model)
        {
            if (triggerID == (int)Constants.SkillTrigger.FURYTRIGGER)
            {
                int furyInc = 0;

                if (args.Length >= 1)
                    furyInc = Mathf.RoundToInt(float.Parse(args[0]));

                // Only defender triggers get the selector; attacker triggers get a null selector
                // and the attacker recorder.
                if (model.getGameSide() == GameSide.defencer)
                {
                    selector.addHeroModel(model);
                    return new FuryTrigger(furyInc, defrecorder, selector, model, 0f);
                }
                else
                {
                    return new FuryTrigger(furyInc, atkrecorder, null, model, 0f);
                }
            }
            else if (triggerID == (int)Constants.SkillTrigger.HIT)
            {
                // Any side other than attacker gets a HitTrigger built with false.
                if (model.getGameSide() == GameSide.attacker)
                    return new HitTrigger(true);
                else
                    return new HitTrigger(false);
            }
            // Other trigger IDs are built by the base factory.
            return base.createTrigger(triggerID, args, model);
        }
    }
}
