/*
 * Tower-mode unit factory. It runs the base PVE unit build, then multiplies the physical and magic
 * damage of defender-side HeroUnitModels by a coefficient from the player's tower difficulty. It
 * also gives bosses a TowerBossController instead of the static controller the base factory would
 * assign.
 */
using System.Linq;
using UnityEngine;
using CYMEZO.Game;
using COTK.Helpers;
using COTK.Models;
using COTK.Models.Enumerations;
using COTK.Controllers;
using model;
using OBRONEX.BattleModel;

namespace COTK.Factory{
    public class LineBattleTowerUnitFactory : LineBattlePVEFactory
    {


        public LineBattleTowerUnitFactory()
        {
        }

        protected override IBattleUnit CreateBattleUnit(UnitData data, Transform heroRoot, model.skill.ISkillFactory skillFactory, UnitData[] teamMember)
        {
            var unit = base.CreateBattleUnit(data, heroRoot, skillFactory, teamMember);
            switch (data.unitType)
            {
                case BattleUnitType.MOVABLE_UNIT:
                case BattleUnitType.STATIC_UNIT:
                case BattleUnitType.BOSS:
                    if (unit != null && unit.getGameSide() == GameSide.defencer && unit is HeroUnitModel)
                    {
                        HeroUnitModel character = (HeroUnitModel)unit;
                        // The coefficient is 1 + 0.5·max(0, 0.5·(difficulty − 1)); e.g. difficulty
                        // 3 gives 1.5 and difficulty 1 gives 1, and a difficulty byte value of 0
                        // is clamped by the max to 1.
                        var difficultyCoefficient = 1 + 0.5f * Mathf.Max(new float[]{
                            0,
                            0, 
                            0.5f * ((byte)LocalCache.Gamer.TowerData.Difficulty - 1)
                        });
                        // The scaled values are truncated toward zero by the int cast.
                        character.character.physicDamage = (int)(character.character.physicDamage * difficultyCoefficient);
                        character.character.magicDamage = (int)(character.character.magicDamage * difficultyCoefficient);
                    }
                    break;
            }
            return unit;
        }

        protected override void AssignControllers(IBattleUnit model, UnitData data, out BattleUnitController controller)
        {
            controller = null;
            switch (data.unitType)
            {
                case BattleUnitType.MOVABLE_UNIT:
                    controller = new HeroController((HeroUnitModel)model);
                    model.setController(controller);
                    break;
                case BattleUnitType.BOSS:
                    controller = new TowerBossController((HeroUnitModel)model);
                    model.setController(controller);
                    break;
                case BattleUnitType.STATIC_UNIT:
                    controller = new StaticUnitController((HeroUnitModel)model);
                    model.setController(controller);
                    break;
            }
        }

    }
}
