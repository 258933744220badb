/*
 * For a hero target, builds the configured skill for that hero through a BattleSkillFactory and
 * passes it to the owner's removeSkill; other targets are ignored.
 */
using COTK.Models;
using UnityEngine;


namespace model.skill.skillImpl
{
    public class TargetTriggerSkillEffect : IEffect
    {
        private int _skillID;
        private int _skillLevel;

        public TargetTriggerSkillEffect(HeroUnitModel owner,int skillID, int level) : base(owner)
        {
            this._skillID = skillID;
            this._skillLevel = level;
        }
        public override void effectOn(IBattleUnit attackable)
        {
            // A fresh factory is created on every call.
            var skillFactory = new BattleSkillFactory();

            if (attackable is HeroUnitModel)
            {
                var unit = (HeroUnitModel)attackable;
                var sk = skillFactory.createSkill(unit, _skillID, _skillLevel, null);

                heroOwner.removeSkill(sk);
            }
        }
    }
} 
