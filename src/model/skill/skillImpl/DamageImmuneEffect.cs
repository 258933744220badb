/*
 * Adds a DamageImmune processor for the given damage types, in the LATERRESP layer, to the target
 * hero's character. It removes that same processor instance when it is handed back.
 */
using COTK.Models;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    /// <summary>
    //  免伤效果
    /// </summary>
    public class DamageImmuneEffect : RecycleableEffect<IDamageProcessor>
    {
        private DamageType[] immuneTypes;

        public DamageImmuneEffect(DamageType[] immuneTypes, HeroUnitModel heroModel) : base(heroModel)
        {
            this.immuneTypes = immuneTypes;
        }

        protected override IDamageProcessor CreateAndAddProcessor(HeroUnitModel attackable)
        {
            // Each application creates a new processor, so overlapping applications stack separate
            // instances.
            DamageImmune damageImmune = new DamageImmune(DamageLayer.LATERRESP_LAYER, immuneTypes);
            attackable.character.AddDamageProcessor(damageImmune);

            return damageImmune;
        }

        protected override void RemoveProcessor(HeroUnitModel attackable, IDamageProcessor processor)
        {
            attackable.character.RemoveDamageProcessor(processor);
        }
    }
}
