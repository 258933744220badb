/*
 * Reuses PVE unit building, but in AssignControllers only movable units get a controller, a
 * PVPController, while static and boss units are left with none set.
 */
using CYMEZO.Game;
using COTK.Models;
using COTK.Models.Enumerations;
using COTK.Controllers;
using model;
using UnityEngine;

namespace COTK.Factory
{
    public class LineBattlePvPUnitFactory : LineBattlePVEFactory
    {

        public LineBattlePvPUnitFactory()
        {
        }

        protected override void AssignControllers(IBattleUnit model, UnitData data, out BattleUnitController controller)
        {
            controller = null;
            switch (data.unitType)
            {
                case BattleUnitType.MOVABLE_UNIT:
                    controller = new PVPController((HeroUnitModel)model);
                    break;
            }
            if (controller != null)
            {
                model.setController(controller);
            }
        }
    }
}
