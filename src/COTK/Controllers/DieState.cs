/*
 * Carries out a battle unit's death. On entry the unit faces right if it is an attacker and left
 * otherwise. act hands out rewards, takes the controller out of the battle and, for heroes, starts
 * a death effect.
 */
using COTK.Helpers;
using COTK.Models;
using COTK.Models.Enumerations;

using UnityEngine;

using utils;
using model;
using efx;
using model.hero;

#pragma warning disable 0612
namespace COTK.Controllers
{
    public class DieState : IBattleState
    {
        /// <summary>
        /// The duration passed to HeroDeadBehavior on both sides.
        /// </summary>
        public const float DEAD_TIME = 3;

        public DieState(BattleUnitController owner) : base(owner) 
        {
        }

        public override void enterState()
        {
            float[] point = GameManager.getInstance().getPathFinder().Vector2Point(owner.getPosition());

            if ((int)owner.getBattleUnit().getGameSide() == (int)GameSide.attacker)
            {
                owner.setDirection(UnityEngine.Vector3.right);
            }
            else
            {
                owner.setDirection(UnityEngine.Vector3.left);
            }
        }

        public override void act()
        {
            if (owner.getBattleUnit() != null && owner.getBattleUnit().getRoot() != null)
            {

                // Only defenders drop loot. The same list feeds both the box drop and the battle's
                // running loot total.
                if (owner.getBattleUnit().Data.loot.Count > 0 && owner.getBattleUnit().getGameSide() == GameSide.defencer)
                {
                    BoxDropManager manager = GameManager.getInstance().battleManager.BoxManager;

                    manager.DropBoxes(owner.getBattleUnit().getPosition(), owner.getBattleUnit().Data.loot);
                    GameManager.getInstance().battleManager.AddCurrentLoot(owner.getBattleUnit().Data.loot);
                }

                int amount = 0;
                if(owner.getBattleUnit().Data.unitType == BattleUnitType.BOSS)
                {
                    amount = GameManager.getInstance().getConfig().GetFuryConfig().BossFuryRecover;
                }
                else
                {
                    amount = GameManager.getInstance().getConfig().GetFuryConfig().SoldierFuryRecover;
                }
                // A dying defender sends the fury amount as a flying effect from its position. A
                // dying attacker adds it directly to the defender side's fury recorder.
                if(owner.getBattleUnit().getGameSide() == GameSide.defencer)
                {
                    AngerFlyEffect effect = new AngerFlyEffect(owner.getBattleUnit().getPosition(), amount, null);
                    GameManager.getInstance().getEfxManager().addEffect(effect);
                }
                else if(owner.getBattleUnit().getGameSide() == GameSide.attacker)
                {
                    GameManager.getInstance().battleManager.GetFuryRecorder(GameSide.defencer).addFury(amount);
                }
                
                // Deactivation and removal come after the loot and fury steps, so those steps run
                // while the controller is still registered.
                owner.setActive(false);
                GameManager.getInstance().battleManager.battleEnvironment.removeBattleUnitController(owner);
                
                if (owner.getBattleUnit() is HeroUnitModel)
                {
                    HeroUnitModel hero = (HeroUnitModel)(owner.getBattleUnit());
                    HeroConfig heroConfig = GameManager.getInstance().getConfig().getHeroConfig(HeroUnitModelHelpers.GetModelID(hero));
                    
                    HeroDeadBehavior effect;
                    // The last constructor argument is true only for defenders. Otherwise both
                    // sides build the same effect.
                    if(owner.getBattleUnit().getGameSide() == GameSide.defencer)
                    {
                        effect = new efx.HeroDeadBehavior(hero, hero.getRenderLayer(), hero.getRoot(), DEAD_TIME, true);
                    }
                    else
                    {
                        effect = new efx.HeroDeadBehavior(hero, hero.getRenderLayer(), hero.getRoot(), DEAD_TIME, false);
                    }

                    GameManager.getInstance().getEfxManager().addEffect(effect);
                    // Only hero units have their shadow hidden here.
                    hero.getBattleUnitRenderer().HideShadow();
                }
            }
            else
            {
                // A unit without a model or a root gets no loot, fury or death effect. Its
                // controller is only removed.
                GameManager.getInstance().battleManager.battleEnvironment.removeBattleUnitController(owner);
            }
            
        }

        public override void exit()
        {
        }
    }
}
