/*
 * An attack state whose pre-attack check sends the hero back to WALK when a nearest alliance unit
 * exists but the hero is not touching it, so the hero walks toward an out-of-reach target instead
 * of attacking it.
 */
using model;
using utils;

using COTK.Controllers;
using COTK.Controller;
using COTK.Helpers;
using COTK.Models;


using UnityEngine;



#pragma warning disable 0612
namespace COTK.Controllers
{
    public class MovableAttackState : AttackState
    {

        public MovableAttackState(BattleUnitController controller, BattleUnitState nextState = BattleUnitState.WALK) : base(controller, nextState)
        {
            
        }

        protected override void CheckBeforeAttack()
        {
            if(null != nearestAlliance && BattleUnitHelpers.IsCollideWith(heroModel, nearestAlliance) == false)
            {
                heroModel.setState(BattleUnitState.WALK, false);
                return;
            }
        }
    }
}
