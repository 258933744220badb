/*
 * Battle controller for a unit that keeps its own table of behaviour states, indexed by the
 * BattleUnitState values. It differs from other units mainly in which state objects fill each slot
 * and in how an aura trigger plays out. An aura trigger sets the unit to IDLE, plays a spread
 * effect and, when the effect completes, raises an aura event and can hand control back through
 * READY.
 */
using System;
using model;
using model.skill;
using efx;
using UnityEngine;
using COTK.Models;
using COTK.Helpers;
using DrasaNia.Framework;
using OBRONEX.BundleManager;
using CYMEZO.Controllers;

namespace COTK.Controllers {
    public class StaticUnitController : HeroController {
        public StaticUnitController(HeroUnitModel model) : base(model) {
            // root and battleUnit are set from the model after the base constructor has run.
            root = model.getRoot();
            battleUnit = model;

            // The array has one slot per enum value, so each state is stored at its enum's integer
            // index.
            int size = Enum.GetValues(typeof(BattleUnitState)).Length;
            states = new IBattleState[size];

            active = true;

            // IDLE is filled with a StaticAttackState instead of a plain idle state.
            states[(int)BattleUnitState.IDLE] = new StaticAttackState(this, BattleUnitState.IDLE);
            states[(int)BattleUnitState.BE_ATTACKED] = new BeAttackedState(this);
            states[(int)BattleUnitState.ATTACK] = new PatrolState(this, BattleUnitState.ATTACK);
            states[(int)BattleUnitState.DIE] = new DieState(this);
            states[(int)BattleUnitState.SKILL_SHOW] = new SkillShowState(this);
            states[(int)BattleUnitState.SKILL] = new SkillState(this);
            // PATROL reuses the same PatrolState object as ATTACK, so both slots share one
            // instance.
            states[(int)BattleUnitState.PATROL] = states[(int)BattleUnitState.ATTACK];
            states[(int)BattleUnitState.RUN_AWAY] = new RunAwayState(this);
            // READY gets a plain IdleState.
            states[(int)BattleUnitState.READY] = new IdleState(this);
        }

        /// <summary>
        /// Sets the unit to IDLE and plays an AuraSpreadEffect. Its completion callback raises
        /// AURA_TRIGGERED with the aura name, then switches to READY and calls triggerCallback if
        /// one was given.
        /// </summary>
        protected override void OnAuraTrigger(Action triggerCallback, string auraName) {
            heroModel.setState(BattleUnitState.IDLE, false);
            // Counts the AuraSpreadEffects already running.
            Func<int> func = () => model.GameManager.getInstance().getEfxManager().GetEffectCount<AuraSpreadEffect>();
            GameManager.getInstance().getEfxManager().addEffect(new AuraSpreadEffect(root, () => {
                var evt = new OBRONEX.BattleModel.BattleEvent(OBRONEX.BattleModel.BattleEventType.AURA_TRIGGERED);
                evt.AddArg(auraName);
                heroModel.character.NotifyAll(evt);
                if (triggerCallback != null) { heroModel.setState(BattleUnitState.READY, false); triggerCallback(); }
            }, func() * 0.5f));
        }

        public override void act() {
            base.act();
        }
    }
}
