/*
 * Creates skills and triggers for line battles. Attacker-side active skills also get a
 * UserClickTrigger through the attacker selector, and they may no longer fire without targets.
 * Trigger 3 becomes a cooldown trigger for defenders, built from up to four args with defaults,
 * and a FuryTrigger for attackers. Trigger 1 becomes HitTrigger(false) for both sides, and any
 * other ID goes to the base factory.
 */
using model;
using model.skill;
using CYMEZO.Game;
using UnityEngine;
using COTK.Models;
using COTK.Controllers;
using model.skill.skillImpl;
using model.fury;
namespace COTK.Factory
{
    public class LineBattleSkillFactory : BattleSkillFactory
    {
        FuryRecorder atkrecorder;
        FuryRecorder defrecorder;
		ISkillSelector atkSelector;
		ISkillSelector defSelector;
		
        public LineBattleSkillFactory(FuryRecorder atkrecorder, FuryRecorder defrecorder, ISkillSelector atkerSelector, ISkillSelector defencerSelector)
        {
            this.atkrecorder = atkrecorder;
            this.defrecorder = defrecorder;
			this.atkSelector = atkerSelector;
			this.defSelector = defencerSelector;
        }

        /// <summary>
        /// Only attacker-side ACTIVE skills are changed; null skills and defender skills are
        /// returned as the base built them.
        /// </summary>
        public override Skill createSkill(HeroUnitModel hero, int skillID, int level,HeroUnitModel filterCenter = null)
        {
            var skill = base.createSkill(hero, skillID, level,filterCenter);
            if (skill != null && hero.getGameSide() == GameSide.attacker)
            {
                if (skill.skillType == SkillType.ACTIVE)
                {
                    skill.addTrigger(new UserClickTrigger(hero, atkSelector));
                    skill.allowNoTargets = false;
                }
            }
            return skill;
        }

		protected override ITrigger createTrigger(int triggerID, string[] args, HeroUnitModel model)
		{
            
            // Each missing arg falls back to the one before it: e.g. ["4"] gives 4, 4, 4, 2 and
            // ["4","0","6"] gives 4, 4, 6, 3, since args1 of 0 also falls back to args0 and args3
            // is args2 halved with integer division.
            if (triggerID == 3)
            {
                var args0 = 0;
                if (args.Length >= 1)
                {
                    args0 = Mathf.RoundToInt(float.Parse(args[0]));
                }

                var args1 = args0;
                if (args.Length >= 2)
                {
                    args1 = Mathf.RoundToInt(float.Parse(args[1]));
                    if (args1 == 0)
                    {
                        args1 = args0;
                    }
                }

                var args2 = args1;
                if (args.Length >= 3)
                {
                    args2 = Mathf.RoundToInt(float.Parse(args[2]));
                }

                var args3 = args2 / 2;
                if (args.Length >= 4)
                {
                    args3 = Mathf.RoundToInt(float.Parse(args[3]));
                }

                // Defenders get a CDTrigger built from args1 to args3, while attackers use only
                // args0 as the fury cost and are registered with the attacker selector.
                if (model.getGameSide() == GameSide.defencer)
                {
                    return new CDTrigger(args1, args2, args3);
                }
                else
                {
					atkSelector.addHeroModel(model);
                    return new FuryTrigger(args0, atkrecorder, atkSelector, model);
                }
            }
            if (triggerID == 1)
            {
                if (model.getGameSide() == GameSide.attacker)
                    return new HitTrigger(false);
                else
                {
                    return new HitTrigger(false);
                }
            }

			return base.createTrigger(triggerID, args, model);
		}

	}
}
