/*
 * A battle unit's per-tick walking behaviour. On entry it faces the unit right for attackers and
 * left for defenders, caches the nearest ally, the nearest obstacle and the nearest enemy, and
 * switches the renderer to the walk animation. Each act first pushes the unit forward until its
 * map column is inside the map width, firing BATTLE_READY once. After that it rescans its
 * neighbours every tick and steps forward while nothing blocks it. It then hands off to attack,
 * idle or a boss attack through two virtual hooks that subclasses override.
 */
using UnityEngine;
using model;
using utils;
using System.Linq;
using COTK.Helpers;
using COTK.Models;

namespace COTK.Controllers
{
	public class MoveState : IBattleState
	{
		/// <summary>
		/// Fractional map point of the unit after its latest step; act rounds it to get the column
		/// for the bottom check.
		/// </summary>
		protected float[] currentStart;
	    protected IBattleUnit target;
	    protected IBattleUnit nearestFront;
	    protected IBattleUnit nearestObstacle;
		protected Vector3 dir;
		protected int checkTargetFreq;
		protected int turn;
		/// <summary>
		/// Latches true once the unit's column is on the map; cleared on every enterState so a
		/// re-entered unit checks again.
		/// </summary>
		protected bool _isReady;
		protected bool _isIdle;

		public MoveState(BattleUnitController owner, int checkTargetFrequency = 10):base(owner) {
			checkTargetFreq = checkTargetFrequency;
			turn = 0;
		}

		public override void enterState() {
			_isReady = false;
			_isIdle = false;
			findNearestAlliance();
			findNearestTarget();
			owner.getBattleUnit().getBattleUnitRenderer().ChangeShowState(BattleUnitState.WALK);
#region 方向
			if (owner.getBattleUnit().getGameSide() == GameSide.attacker) {
				owner.setDirection(Vector3.right);
				dir = Vector3.right;
			} else if (owner.getBattleUnit().getGameSide() == GameSide.defencer) {
				owner.setDirection(Vector3.left);
				dir = Vector3.left;
			} 
#endregion
		}

		private void findNearestAlliance() {
			var dis = float.MaxValue;
            var units = GameManager.getInstance().battleManager.GetActiveBattleUnit();
			var heading = Vector3.zero;
			if (owner.getBattleUnit().getGameSide() == GameSide.attacker) {
				heading = Vector3.right;
			} else {
				heading = Vector3.left;
			}
            // Both references may come back null; IsCollide and act treat null as "nothing there".
            nearestFront = BattleUnitHelpers.FindNearestAlliance(owner.getBattleUnit());
            nearestObstacle = BattleUnitHelpers.FindNearestObstacle(owner.getBattleUnit());
		}

		private void findNearestTarget(){
		    target=BattleUnitHelpers.FindNearestTarget(owner.getBattleUnit(), null);
		}

		private float distance(float[] p1, float[] p2){
			return Mathf.Sqrt((p1[0]-p2[0])*(p1[0]-p2[0]) + (p1[1]-p2[1])*(p1[1]-p2[1]));
		}
#region 碰撞
		/// <summary>
		/// Tests only one neighbour, in priority order: a living front ally beats a living
		/// obstacle, which beats a living target. A null or dead candidate falls through to the
		/// next, and with none alive the unit is free to move.
		/// </summary>
		private bool IsCollide() {
            if (nearestFront != null && nearestFront.getHP() > 0)
            {
                return BattleUnitHelpers.IsCollideWith(owner.getBattleUnit(), nearestFront);
            }
            if (nearestObstacle != null && nearestObstacle.getHP() > 0)
            {

                return BattleUnitHelpers.IsCollideWith(owner.getBattleUnit(), nearestObstacle);
            }
            if (target != null && target.getHP() > 0)
                return BattleUnitHelpers.IsCollideWith(owner.getBattleUnit(), target);
            return false;
		}
#endregion
		private void LookAhead(){
			findNearestAlliance();
			findNearestTarget();
		}
		/// <summary>
		/// Takes the first active enemy whose line is BattleLine.ALL, in list order, and puts the
		/// unit into ATTACK. Returns false when there is none, so the caller can fall back to
		/// idling.
		/// </summary>
		public bool TryAttackBoss()
		{

			var lst = GameManager.getInstance().battleManager.GetActiveBattleUnit()
				.Where(u => (u.line == BattleLine.ALL) && (u.getGameSide() != owner.getBattleUnit().getGameSide()));
			if (lst.Count() > 0)
			{
                var u = lst.ElementAt<IBattleUnit>(0);
                {
                    target = u;
                    owner.getBattleUnit().setState(BattleUnitState.ATTACK, false);
                    return true;
                }
				
			}
            return false;
		}
		private bool UnitIsReady()
		{
			if (!_isReady)
			{
				var cur = GameManager.getInstance().getPathFinder().Vector2Point(owner.getPosition());	
				// Columns 0 through MAP_WIDTH-1 count as on the map; for example, with a width of
				// 10, a fractional column of -0.5 keeps walking, while 0 fires BATTLE_READY and
				// latches.
				if (cur[0] >= 0 && cur[0] <= BattleConstants.MAP_WIDTH - 1){
					owner.getBattleUnit().NotifyAll(new model.GameEvent(EventConstants.BATTLE_READY));
					_isReady = true;
					return true;
				}
				return false;
			}
			return true;
		}

        public override void act() {
			if (!UnitIsReady()) {
				// Until ready, the unit walks straight in without any collision checks.
				owner.move(dir, 1.5f);
				return;
			}
			var unit = owner.getBattleUnit();
			unit.battleReady = true;
			// Neighbours are refreshed every tick because units move and die between ticks.
			LookAhead ();

			if (!IsCollide()) {
                owner.move(dir * 1.5f, 1f);
				currentStart = GameManager.getInstance().getPathFinder().Vector2Point(owner.getPosition());
				var posNow = new int[] { Mathf.RoundToInt(currentStart[0]),Mathf.RoundToInt(currentStart[1]) };
				// Reaching this side's bottom column or passing the boss column ends walking
				// through AfterReachBottom.
				if (GameManager.getInstance().battleManager.IsBottom(owner.getBattleUnit().getGameSide(),posNow[0]) || ExceedBossLine()
                    ){
					AfterReachBottom ();
				}
            }
            else
            {
                // While blocked by an ally that is still walking, the unit just waits behind it.
                // Any other blocker, or a collision with no front ally, triggers
                // AfterReachNearest.
                if (nearestFront == null || nearestFront.getState() != BattleUnitState.WALK)
                {
                    AfterReachNearest();
                }
			}
		}
		/// <summary>
		/// Compares the rounded column with the boss column bdlns[0]. Attackers pass when they are
		/// at or beyond it, defenders when at or below it; for example, with the boss at column 8,
		/// an attacker at 7.6 rounds to 8 and counts as past. Returns false when there are no map
		/// units or no boss position.
		/// </summary>
		protected bool ExceedBossLine()
		{
			var currentStart = GameManager.getInstance().getPathFinder().Vector2Point(owner.getPosition());
			int currentCol = Mathf.RoundToInt(currentStart[0]);//round it to get the tile col
			var ownerSide = owner.getBattleUnit().getGameSide();
			var mapUnits = GameManager.getInstance().battleManager.GetCurretMapUnits();
			if(mapUnits != null)
			{
				var bdlns = BattleUnitHelpers.GetBossPosition(GameManager.getInstance().battleManager.GetCurretMapUnits());//Bossposition
				if (bdlns != null)
				{
					if (ownerSide == GameSide.attacker)
						return currentCol >= bdlns[0];
					return currentCol <= bdlns[0];
				}
			}
			return false;
		}

        protected virtual void AfterReachNearest()
        {
            owner.getBattleUnit().setState(BattleUnitState.ATTACK, false);
        }
		/// <summary>
		/// When no boss unit is available, the unit falls back to IDLE.
		/// </summary>
		protected virtual void AfterReachBottom(){
			if(!TryAttackBoss())
			{
				owner.getBattleUnit().setState(BattleUnitState.IDLE, false);
			}

		}
		private void SwtichLine()
		{
			BattleLine brothLine = BattleLine.MIDDLE;
			var nextPoint=GameManager.getInstance().battleManager.getPointToSwitch(owner.getBattleUnit().getGameSide(), out brothLine);
			owner.setPosition(nextPoint);
			owner.getBattleUnit().line = brothLine;
		}
		

		public override void exit() {
		}

		public override void onEvent(GameEvent evt) {
		}
	}
}
