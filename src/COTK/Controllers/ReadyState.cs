/*
 * Decision state a hero enters between actions. On entry it enables every skill, clears the attack
 * target and sets an idle deadline from the hero's idleTime. Each act keeps a cheering unit
 * cheering, and sends it back to WALK while nothing is ahead on its line and it is not at the
 * bottom column. Otherwise it waits for the deadline, then attacks if the nearest target is in
 * range or goes IDLE. Subclasses change the cheer test and the out-of-range outcome.
 */
using System.Collections.Generic;
using COTK.Helpers;
using COTK.Models;
using model;
using model.skill;
using UnityEngine;

namespace COTK.Controllers {
    public class ReadyState : IBattleState {
        protected IEnumerable<IBattleUnit> btlUnits;
        protected int count;
        protected HeroUnitModel heroModel;
        protected BattleUnitState nextState;
        protected float idleTime;
        public ReadyState(HeroController controller,BattleUnitState nextState = BattleUnitState.WALK):base(controller) {
            btlUnits = new List<IBattleUnit>();
            // The direct cast throws if the controller's unit is some other non-null type.
            heroModel = (HeroUnitModel)(controller.getBattleUnit());
            this.nextState = nextState;
        }

        public override void enterState()
        {
            //开启所有技能
            if (heroModel != null)
            {
                foreach (var skill in heroModel.getSkills())
                {
                    //设置范围可见，打开攻击开关
                    skill.setEnable(true, heroModel.getRenderLayer());
                }
            }
            owner.getBattleUnit().setAttackingTarget(null);
            // Holds an absolute Time.time deadline; for example, entering at 12 s with a hero
            // idleTime of 0.5 gives 12.5.
            idleTime = Time.time+heroModel.idleTime;
        }
        //Judege if range reach the target
        protected bool IsCollide(out IBattleUnit nearestUnit)
        {
            var dis = float.MaxValue;
            nearestUnit = null;
            var heading = BattleUnitHelpers.GetForwardDirection(owner.getBattleUnit());
            foreach (var u in GameManager.getInstance().battleManager.GetActiveBattleUnit())
            {
                if (u.line == owner.getBattleUnit().line && u != owner.getBattleUnit())
                {
                    var diff = u.getPosition() - owner.getBattleUnit().getPosition();
                    var dot = Vector3.Dot(diff, heading);
                    if (dot > 0 && dot < dis)
                    {
                        dis = dot;
                        nearestUnit = u;
                    }
                }
            }
            return nearestUnit != null &&BattleUnitHelpers.IsCollideWith(owner.getBattleUnit(), nearestUnit);
        }
        //ready state,scan for the target to go next
        protected bool HasAttackableInRange()
        {
            var target = BattleUnitHelpers.FindNearestTarget(owner.getBattleUnit(), null);
            bool isAttackable = false;
            if (target != null)
            {
                isAttackable = BattleUnitHelpers.IsTargetInRange(owner.getBattleUnit(), target);
            }
            return isAttackable;
        }
        protected bool ReachBottom()
        {
            var cur = GameManager.getInstance().getPathFinder().Vector2Point(owner.getPosition());
            var curPos = new int[] { Mathf.RoundToInt(cur[0]),Mathf.RoundToInt( cur[1])};
            // The column is rounded before asking the battle manager, matching how MoveState tests
            // the bottom.
            if (GameManager.getInstance().battleManager.IsBottom(owner.getBattleUnit().getGameSide(),curPos[0])){
                return true;
            }
            return false;
        }

        
        protected virtual bool CheckCheer()
        {
            return owner.getBattleUnit().getState() == BattleUnitState.CHEER;
        }

        public override  void act()
        {
            IBattleUnit nearestUnit = null;

            if (CheckCheer())
            {
                owner.getBattleUnit().setState(BattleUnitState.CHEER, false);
                return;
            }
            //Continue move unit in these condition
            if (!IsCollide(out nearestUnit)&& !ReachBottom())
            {
                owner.getBattleUnit().setState(BattleUnitState.WALK, false);
                return;
            }
            // Waiting is governed by the deadline field set on entry. Decrementing the hero's
            // idleTime only changes the value the next enterState reads, and the value is zeroed
            // once the deadline has passed.
            if (Time.time > idleTime)
            {
                heroModel.idleTime = 0f;
            }
                
            else
            {
                heroModel.idleTime -= Time.deltaTime;
                return;
            }
            //Determin the next state
            CheckAttackableInRange();
        }

        protected virtual void CheckAttackableInRange() {
            if (HasAttackableInRange()) {
                owner.getBattleUnit().setState(BattleUnitState.ATTACK, false);
            }
            else {
                owner.getBattleUnit().setState(BattleUnitState.IDLE, false);
            }
        }

        public override void exit() {
        }
    }
}
