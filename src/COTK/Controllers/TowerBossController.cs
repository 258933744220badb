/*
 * Controller for a tower boss that replaces almost all of the inherited state table with idle
 * states. It runs aura callbacks at once when the aura event arrives, without a spread effect.
 */
using System;
using model;
using DrasaNia.Framework;
using COTK.Controllers;
using COTK.Models;

namespace COTK.Controllers
{
    public class TowerBossController : StaticUnitController
    {
        public TowerBossController(HeroUnitModel heroUnit)
            : base(heroUnit)
        {
            // Each slot gets its own IdleState except PATROL, which uses TowerReadyState, and
            // READY, which uses CheerState.
            states[(int)BattleUnitState.IDLE] = new IdleState(this);
            states[(int)BattleUnitState.BE_ATTACKED] = new IdleState(this);
            states[(int)BattleUnitState.ATTACK] = new IdleState(this);
            states[(int)BattleUnitState.DIE] = new IdleState(this);
            states[(int)BattleUnitState.SKILL_SHOW] = new IdleState(this);
            states[(int)BattleUnitState.SKILL] = new IdleState(this);
            states[(int)BattleUnitState.PATROL] = new TowerReadyState(this);
            states[(int)BattleUnitState.RUN_AWAY] = new IdleState(this);
            states[(int)BattleUnitState.READY] = new CheerState(this);
        }

        /// <summary>
        /// Every event is first passed on to the hero model, whatever its name.
        /// </summary>
        public override void onEvent(GameEvent evt)
        {
            heroModel.NotifyAll(evt);
            if (evt.getName() == EventConstants.EVT_AURA)
            {
                if (evt.getArgs().Length > 0)
                {
                    // The first argument must be an Action; any other type throws an
                    // InvalidCastException here.
                    Action f = (Action)evt.getArgs()[0];
                    string auraName = string.Empty;
                    if (evt.getArgs().Length > 1)
                    {
                        auraName = (string)evt.getArgs()[1];
                    }
                    // The callback runs immediately, with no spread effect or READY switch as in
                    // StaticUnitController.
                    f();
                }
            }
        }
    }
}
