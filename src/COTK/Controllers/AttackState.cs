/*
 * Runs a hero unit's attack phase. It works with the controller's attack callback and with a
 * per-side AttackerSelector queue that spaces out attacks. enterState picks the attack origin and
 * a target, then queues the unit for a turn. Each act either leaves for nextState once the target
 * is gone or dead, or asks the selector for a turn and starts the ATTACK animation. The
 * animation's attack moment calls dealAttack, which spawns the bullet. OnLoop re-queues the unit
 * after each attack cycle, and exit removes it from the queue.
 */
using UnityEngine;
using model;
using model.hero;
using COTK.Factory;
using COTK.Helpers;
using COTK.Models;
using CYMEZO.Game;
using utils;
using DrasaNia.Framework;

namespace COTK.Controllers {
	public class AttackState : IBattleState {
		
		/// <summary>
		/// Base melee reach, in map units, before scaling by the battle manager's scale.
		/// </summary>
		protected const float RANGE_BIAS = 2f;
		
		protected IBattleUnit target;

		protected HeroUnitModel heroModel;

		protected int bulletID ;

        protected Transform attackTrans;

        protected static readonly string CENTER = "center";

        protected bool fromCenter;

		protected BattleUnitState nextState;
        protected IBattleUnit nearestAlliance;

        /// <summary>
        /// True from the moment a turn is granted until OnLoop or exit. While it is set, act
        /// neither requests another turn nor drops a target that has just died.
        /// </summary>
        protected bool attacking;

		public AttackState(BattleUnitController controller, BattleUnitState nextState = BattleUnitState.READY) : base(controller) {
			// dealAttack is registered with the controller as the callback that fires the actual
			// hit.
			controller.addDealAttack(new DealAttack(dealAttack));
			this.heroModel = (HeroUnitModel)controller.getBattleUnit();
			this.config = GameManager.getInstance().getConfig().getHeroConfig(heroModel.GetModelID());
            this.mobSource = SourceCache<MobSource>.GetSource(heroModel.getID());
            this.bulletID = this.mobSource.BulletID;
			this.nextState = nextState;
		}

        protected HeroConfig config;
        protected MobSource mobSource;
		/// <summary>
		/// Plain 2D Euclidean distance on [x, y] arrays.
		/// </summary>
		private float distance(float[] p1, float[] p2) {
			return Mathf.Sqrt((p1[0] - p2[0])*(p1[0] - p2[0]) + (p1[1] - p2[1])*(p1[1] - p2[1]));
		}

		public override void enterState() {
            string keyPosName = config.getKeyPosName();
            fromCenter = false;
            // The exact name "center" marks that the bullet starts at the unit's render position
            // when no child transform of that name is found.
            if (keyPosName.Equals(CENTER)) {
                fromCenter = true;
            }
			if (keyPosName.Trim().Length > 0) {
                // attackTrans is only assigned here, never cleared, so a transform found on an
                // earlier entry stays in use.
                Transform keyPosTrans = FindTransformByName.findChild(heroModel.getRenderLayer(), keyPosName);
                if (keyPosTrans != null) {
                    attackTrans = keyPosTrans;
                }
            } 
			target = FindNearestTarget();
            // Without a reachable target, the unit is sent back to READY. It is still queued
            // below, and act then leaves the state once target is null.
            if (target != null && IsTargetInRange()) {
                heroModel.setAttackingTarget(target);
                owner.getBattleUnit().getBattleUnitRenderer().SetDirection(target.getPosition() - owner.getPosition());
            } else {
                heroModel.idleTime = 0;
                heroModel.setState(BattleUnitState.READY, false);
            }
            nearestAlliance = BattleUnitHelpers.FindNearestAlliance(heroModel);
            AttackerSelector.GetAttackerSelector(owner.getBattleUnit().getGameSide()).ApplyAttackTurn(owner.getBattleUnit());
            justEnter = true;
		}

        protected virtual IBattleUnit FindNearestTarget() {
            return BattleUnitHelpers.FindNearestTarget(heroModel);
		}

        protected virtual bool IsTargetInRange() {

            return BattleUnitHelpers.IsTargetInRange(heroModel, target);
		} 

		public void dealAttack() {
 
			if (target != null) {

                owner.getBattleUnit().getBattleUnitRenderer().SetDirection(target.getPosition() - owner.getPosition());
				bool isMelee = false;

				Vector3 pos = target.getPosition() - owner.getPosition();
				// Reach grows by one unit when the two units are on different lines. With scale 1
				// that gives 2 on the same line and 3 across lines.
				float delta = GameManager.getInstance().battleManager.getScale() * ( RANGE_BIAS + ((owner.getBattleUnit().line == target.line) ? 0 : 1));

				// Worked example: centres 2.5 apart and target radius 0.8 give 1.7, which is under
				// 2, so a non-ranged mob hits in melee. Ranged mobs never count as melee.
				if (pos.magnitude - target.getBattleUnitRenderer().GetRadius() < delta &&
                    !mobSource.IsRange) {
					
					isMelee = true;
					
				}
                try
                {
                    // The bullet origin is chosen in this order: the key-position transform, then
                    // the render position for "center", then the unit's logical position.
                    if (attackTrans != null)
                    {
                        LineBattleBulletFactory.createBullet(bulletID, heroModel.baseDamage, attackTrans.position,
                                                target, owner.getBattleUnit(), owner.getBattleUnit().getGameSide(), isMelee);
                    }
                    else if (fromCenter)
                    {
                        LineBattleBulletFactory.createBullet(bulletID, heroModel.baseDamage, owner.getBattleUnit().getRenderPosition(),
                                                target, owner.getBattleUnit(), owner.getBattleUnit().getGameSide(), isMelee);
                    }
                    else
                    {
                        LineBattleBulletFactory.createBullet(bulletID, heroModel.baseDamage, owner.getPosition(),
                                                target, owner.getBattleUnit(), owner.getBattleUnit().getGameSide(), isMelee);
                    }

                } catch (System.Exception e) {
                    // Exceptions from bullet creation are logged and swallowed, so the state
                    // machine keeps running.
                    Debug.LogException(e);
                }
			}
		}

        /// <summary>
        /// Makes the first act after enterState switch the unit to the attack-idle display.
        /// </summary>
        protected bool justEnter = false;
		public override void act() {
            CheckBeforeAttack();
            if (justEnter)
            {
                justEnter = false;
                owner.getBattleUnit().getBattleUnitRenderer().ChangeShowState(BattleUnitState.ATTACK_IDEL);
            }
            // A target that dies mid-swing is kept until the animation loop clears attacking.
            if (target == null || (target != null && target.getHP() <= 0 && !attacking)) {
                heroModel.setAttackingTarget(null);
                heroModel.idleTime = 0;
                owner.getBattleUnit().setState(nextState, false);
                return;
            }
            // A turn is requested only when no attack is in progress, so each granted turn plays
            // one ATTACK cycle.
            if (AttackerSelector.GetAttackerSelector(owner.getBattleUnit().getGameSide()).AquireAttackTurn(owner.getBattleUnit()) && !attacking) {
                attacking = true;
                heroModel.idleTime = 0;
                owner.getBattleUnit().getBattleUnitRenderer().ChangeShowState(BattleUnitState.ATTACK);
            }
		}

        protected virtual void CheckBeforeAttack() { }

		public override void OnLoop() {
			// Each finished attack cycle returns to attack-idle and re-queues the unit for its
			// next turn.
			owner.getBattleUnit().getBattleUnitRenderer().ChangeShowState(BattleUnitState.ATTACK_IDEL);
			AttackerSelector.GetAttackerSelector(owner.getBattleUnit().getGameSide()).ApplyAttackTurn(owner.getBattleUnit());
			attacking = false;
		}
		
		public override void exit() {
			attacking = false;
			// Removes this unit from the queue so a unit leaving the state no longer holds the
			// head spot.
			AttackerSelector.GetAttackerSelector(owner.getBattleUnit().getGameSide()).GiveupAttackTurn(owner.getBattleUnit());
		}
	}
}
