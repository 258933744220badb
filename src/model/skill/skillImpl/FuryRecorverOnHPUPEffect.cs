/*
 * Recyclable effect that gives each affected hero its own FuryRecorverOnHPUP processor. The
 * processor is fed by the fury recorder of that hero's side and is detached from the hero's
 * character again on removal.
 */
using COTK.Models;
using OBRONEX.BattleModel;
using model.fury;

namespace model.skill.skillImpl
{
    public class FuryRecorverOnHPUPEffect : RecycleableEffect<FuryRecorverOnHPUP>
    {
        /// <summary>
        /// Fury per healed hit point, handed to every processor built here.
        /// </summary>
        private float rate;
        HeroUnitModel owner;
        public FuryRecorverOnHPUPEffect(HeroUnitModel model, float rate) : base(model)
        {
            owner = model;
            this.rate = rate;
        }

        #region implemented abstract members of RecycleableEffect
        protected override FuryRecorverOnHPUP CreateAndAddProcessor (HeroUnitModel attackable)
        {
            // Uses the target's side, not the caster's, so healing a unit feeds the fury of that
            // unit's own side.
            FuryRecorder recorder = GameManager.getInstance().battleManager.GetFuryRecorder(attackable.getGameSide());
            // Sits in LATERRESP_LAYER. This same object is what RemoveProcessor later takes off
            // the character.
            FuryRecorverOnHPUP f = new FuryRecorverOnHPUP(DamageLayer.LATERRESP_LAYER, rate, recorder);
            attackable.character.AddDamageProcessor(f);
            return f;
        }

        protected override void RemoveProcessor (HeroUnitModel attackable, FuryRecorverOnHPUP processor)
        {
            attackable.character.RemoveDamageProcessor(processor);
        }
        #endregion
    }
}
