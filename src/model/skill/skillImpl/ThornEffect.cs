/*
 * Gives each affected hero a ThornListener damage processor built from the reflect rate, damage
 * and types. When the effect ends, that same instance is taken off again, using
 * RecycleableEffect's bookkeeping.
 */
using COTK.Factory;
using COTK.Models;
using model.hero;
using model.skill;
using UnityEngine;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class ThornEffect: RecycleableEffect<ThornListener>
    {
        private float _reflectRate;
        private int _reflectDamage;
        private DamageType[] _reflectTypes;

        public ThornEffect(float reflectRate, int reflectDamage, HeroUnitModel heroModel, DamageType[] reflectTypes = null)
            :base(heroModel)
        {
            _reflectRate = reflectRate;
            _reflectDamage = reflectDamage;
            _reflectTypes = reflectTypes;
        }

        protected override ThornListener CreateAndAddProcessor(HeroUnitModel attackable)
        {
            // The listener sits on the LATERRESP_LAYER damage layer; a null reflectTypes array is
            // passed through unchanged.
            var damageProcessor = new ThornListener(DamageLayer.LATERRESP_LAYER, _reflectRate, _reflectDamage, _reflectTypes);
            attackable.character.AddDamageProcessor(damageProcessor);
            return damageProcessor;
        }

        protected override void RemoveProcessor(HeroUnitModel attackable, ThornListener processor)
        {
            attackable.character.RemoveDamageProcessor(processor);
        }
    }
    
}
