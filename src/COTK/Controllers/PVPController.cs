/*
 * Hero controller for PvP that overwrites the walk and ready entries of the inherited state table
 * with their PvP variants.
 */
using UnityEngine;

using model;
using COTK.Helpers;
using COTK.Models;

namespace COTK.Controllers
{
    public class PVPController : HeroController
    {
        public PVPController(HeroUnitModel model)
            : base(model)
        {
            states[(int)BattleUnitState.WALK] = new PvPMoveState(this);
            states[(int)BattleUnitState.READY] = new PVPReadyState(this, BattleUnitState.WALK);
        }
    }
}
